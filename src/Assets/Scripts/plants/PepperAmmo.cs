/*
 * A pepper shot flying on a gravity arc. It deals splash damage on impact and leaves a Fire
 * instance at the impact point.
 */
using UnityEngine;

public class PepperAmmo : BaseAmmo
{
    #region public
    public Fire fire;
    #endregion

    protected override void Init()
    {
        // Damage is 2.01, or 3.01 with the TOMATO damage upgrade, plus 1.01 when IsAddDamage is
        // true.
        _damage = (Upgrade.GetValue(UPGRADE_ENTITY.TOMATO) >= (int)TOMATO_UPGRADE.DAMAGE_1) ? 3.01f : 2.01f;
        if (Upgrade.IsAddDamage())
            _damage += 1.01f;
        _damageRadius = 1.2f;
        _radius = 0.25f;
    }

    protected override void UpdatePosition(float deltaTime)
    {
        // deltaTime is used as time since launch from _startPosition.
        _transform.position = PathClass.CalculatePositionParabola(_startPosition, _startVelocity, deltaTime);
    }

    protected override void CheckCollision(Vector3 oldPosition, Vector3 newPosition)
    {
        TorreNor.Circle collider = new TorreNor.Circle(new Vector2(newPosition.x, newPosition.y), 0.25f * CONST.CELL_RADIUS);
        IsCollisionCircleEnemy(collider);
    }

    protected override void Impact(BaseEnemy enemy)
    {
        base.Impact(enemy);
        // Unity defers Destroy to the end of the frame, so the transform is still readable for
        // placing the flame.
        Destroy(gameObject);

        Fire flame = Instantiate(fire) as Fire;
        // The flame takes the ammo's parent and position, so it outlives the ammo object.
        flame.transform.parent = transform.parent;
        flame.transform.position = transform.position;
    }
}
