/*
 * The lightest jumping enemy, with 2.5 health, a base jump of 1/0.4 = 2.5 s, and a collider one
 * cell tall and 0.8 cells wide. When its phase moves on from `ATTACK_START` it spawns a `Boom` at
 * its own position with a radius of two cells and destroys itself. `ApplyDamage` records the phase
 * before the base damage so that kills made during landing or at attack start can count toward
 * achievements.
 */
using UnityEngine;
using TorreNor;

public class Infantry : JumpEnemy
{
    public override void Init()
    {
        base.Init();
        _healthMax = _health = 2.5f;
        animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
        anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
    }

    public override Box _GetCollider()
    {
        return new Box(new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1f * CONST.CELL_RADIUS));
    }

    protected override void NextPhase(bool blend)
    {
        if (_phase == JUMP_ENEMY_PHASE.ATTACK_START)
        {
            Boom.Show(transform.position, 2 * CONST.CELL_RADIUS, 4.1f, false, 0, false);
            // Unity defers `Destroy` to the end of the frame, so `base.NextPhase` below still runs
            // this frame.
            Destroy(gameObject);
        }

        base.NextPhase(blend);
    }

    public override void ApplyDamage(float value, bool burn)
    {
        // Damage is ignored when the enemy is already dead or eating, and after the game ends
        // unless the value is at least 10000.
        if(_health <= 0f || _isEating || (GameLogic.isEnd && value < 10000f))
            return;

        // These are captured before the base call, because the base call changes the health the
        // checks below read.
        bool wasLanding = _health > 0f && !_isEating && _phase >= JUMP_ENEMY_PHASE.LAND_START && _phase <= JUMP_ENEMY_PHASE.LAND_END;
        bool wasAttacking = _health > 0f && !_isEating && _phase == JUMP_ENEMY_PHASE.ATTACK_START;

        base.ApplyDamage(value, burn);

        if(wasLanding && _health <= 0f)
            APvDZ_Progress.IncParam(ACHIEVEMENT.DESCENT);
        if(wasAttacking && _health <= 0f)
            APvDZ_Progress.IncParam(ACHIEVEMENT.INFANTRY_GRENADE);
    }
}
