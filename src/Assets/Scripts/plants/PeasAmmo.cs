/*
 * A pea that flies in a straight line. With the multiply upgrade it can ricochet once, at a random
 * angle and with reduced damage, and it deactivates after its last hit so the Peas pool can reuse
 * it.
 */
using UnityEngine;

public class PeasAmmo : BaseAmmo
{
    #region private
    private BaseEnemy _enemy;
    bool _second;
    #endregion

    public void PeasAmmoInit()
    {
        // Clears the remembered enemy on every reuse, so a fresh shot has no prior target.
        Init();
        _enemy = null;
    }

    protected override void Init()
    {
        // Base damage is 0.61, or 0.81 with the damage upgrade, plus 0.21 when IsAddDamage is
        // true.
        _damage = (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) >= (int)PEAS_UPGRADE.DAMAGE_1) ? 0.81f : 0.61f;
        if (Upgrade.IsAddDamage())
            _damage += 0.21f;
        // _second starts true below the multiply upgrade, which means the first hit is also the
        // last.
        _second = (Upgrade.GetValue(UPGRADE_ENTITY.PEAS) < (int)PEAS_UPGRADE.MULTIPLY);
    }

    protected override void CheckCollision(Vector3 oldPosition, Vector3 newPosition)
    {
        TorreNor.Segment segment = new TorreNor.Segment(new Vector2(oldPosition.x, oldPosition.y), new Vector2(newPosition.x, newPosition.y));
        // Passes _enemy, the enemy hit before the ricochet, which is null on a fresh shot.
        IsCollisionPointEnemy(segment, false, _enemy);
    }

    protected override void Impact(BaseEnemy enemy)
    {
        base.Impact(enemy);

        MakeDamage(enemy);
        Effect(transform.position);

        // With the multiply upgrade only the first hit counts toward the 5-hit achievement.
        // Without it, every hit counts.
        if ((Upgrade.GetValue(UPGRADE_ENTITY.PEAS) < (int)PEAS_UPGRADE.MULTIPLY) || (!_second))
        {
            if (++Peas.hitCount >= 5)
                APvDZ_Progress.IncParam(ACHIEVEMENT.PEAS_AMMO);
        }
        if (!_second)
        {
            // Restarts the path from the hit point, with the velocity turned by a random angle
            // between -45 and 45 degrees and _time reset. Damage drops by a quarter, so 0.81
            // becomes about 0.61.
            _enemy = enemy;
            _second = true;
            _startPosition = transform.position;
            _startVelocity = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(Random.value * 90 - 45, Vector3.forward), Vector3.one).MultiplyVector(_startVelocity);
            SetRotation(_startVelocity);
            _time = 0;
            _damage *= 0.75f;
        }
        else
        {
            // Deactivated rather than destroyed, so Peas.MakeShot can reuse it.
            gameObject.SetActive(false);
        }
    }

    protected override void UpdatePosition(float deltaTime)
    {
        _transform.position = PathClass.CalculatePositionLine(_startPosition, _startVelocity, deltaTime);
    }

    /// <summary>
    /// Left empty, so peas keep their original orientation.
    /// </summary>
    protected override void SetRotation(Vector3 velocity)
    {
    }
}
