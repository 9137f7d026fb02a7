/*
 * A pilot with 5 health, a randomized speed and no circle-collision hits.
 */
using UnityEngine;

public class Pilot : PilotBase
{
    public override void Init()
    {
        base.Init();
        _healthMax = _health = 5f;
        // The random factor ranges from 0.8 to 1.2. The lookup needs complexity+2 to be a valid
        // index into FLY_SPEED_MUL.
        _speed = 0.7f * (1 + (Random.value * 2 - 1) * 0.2f) * CONST.FLY_SPEED_MUL[APvDZ_Progress.complexity + 2];
    }

    /// <summary>
    /// Returns noExist for every circle.
    /// </summary>
    protected override TorreNor.IntersectResult IsCollisionCircleEnemy(TorreNor.Circle collider)
    {
        return TorreNor.IntersectResult.noExist;
    }
}
