/*
 * Bomb-style ammo: it falls on a shallow arc while growing from zero scale. It hits either through
 * the enemy circle check or by striking a shelf that a JumpEnemy stands on, and then it splashes
 * damage, destroys itself and awards points.
 */
using UnityEngine;

public class PilotAmmoBase : BaseAmmo
{
    public bool isPilot;

    protected override void Init()
    {
        _radius = 0.25f;
        // Starts at zero x and y scale, so it is invisible until UpdatePosition grows it.
        _transform.localScale = new Vector3(0, 0, 1);
    }

    protected override void UpdatePosition(float deltaTime)
    {
        Vector3 oldPosition = _transform.position;
        // The value passed is used as time since launch, since it is applied to the fixed start
        // position. Gravity is cut to 0.2 and scaled by the cell height, giving a shallower arc
        // than the full parabola.
        _transform.position = _startPosition + (_startVelocity + 0.2f * CONST.GRAVITY * deltaTime * CONST.CELL_SIZE.y) * deltaTime;

        SetRotation(oldPosition - _transform.position);

        // Scale grows at 0.5 per second up to 0.4, reaching the cap after 0.8 seconds.
        float scale = Mathf.Min(0.4f, 0.5f * deltaTime);
        _transform.localScale = new Vector3(scale, scale, 1);
    }

    /// <summary>
    /// Shelves are checked only when the enemy circle check reports no hit. A shelf hit detonates
    /// only if some JumpEnemy is on that shelf.
    /// </summary>
    protected override void CheckCollision(Vector3 oldPosition, Vector3 newPosition)
    {
        TorreNor.Circle collider = new TorreNor.Circle(new Vector2(newPosition.x, newPosition.y), 0.25f * CONST.CELL_RADIUS);
        TorreNor.IntersectResult result = IsCollisionCircleEnemy(collider);
        if (!result.isExist)
        {
            foreach (Shelf shelf in Shelf.all)
            {
                if (shelf.IsCollision(collider).isExist)
                {
                    foreach (JumpEnemy item in JumpEnemy.all)
                    {
                        if (item.IsOnShelf(shelf))
                        {
                            Impact(null);
                            return;
                        }
                    }
                }
            }
        }
    }

    protected override void Impact(BaseEnemy enemy)
    {
        base.Impact(enemy);
        // count is the number of enemies reached by the splash. A non-pilot shot scores
        // ANNIHILATION_POINTS per enemy, so 3 enemies give three times that value.
        int count = MakeSplashDamage(true);
        Destroy(gameObject);
        if (isPilot)
            GameLogic.AddPoints(75, "BOMB HIT");
        else
        {
            GameLogic.AddPoints(CONST.ANNIHILATION_POINTS * count, "ANNIHILATION HIT");
            GameLogic.DeKillEnemy(count);
        }
    }
}
