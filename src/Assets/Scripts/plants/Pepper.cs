/*
 * A lobbing plant whose shot follows a gravity arc through the aim point. It stretches its attack
 * animation phase, turns its head toward the aim with angle wrapping, and while aiming draws a
 * sparse dotted preview of the arc.
 */
using UnityEngine;

public class Pepper : BasePlant
{
    public override void Init()
    {
        param = new PlantParameter(0, 11, 2, 0, 0.3f);
        base.Init();
        //делаем так, чтобы анимация разбегания при атаке была в три раза медленнее
        param.phaseLength[2] *= 3;
        // If phaseLength[2] was 0.5, it becomes 1.5 and the animation speed becomes length/1.5, so
        // the clip takes 1.5 seconds. The phase is then doubled to 3.0, and the clip ends halfway
        // through it.
        anim[_animName[2]].speed = anim[_animName[2]].length / param.phaseLength[2];
        param.phaseLength[2] *= 2;
    }

    protected override void RotateHead()
    {
        Vector3 head_ra = head_.localRotation.eulerAngles;
        Vector3 aim = (Vector3)_aimPosition - mouth.transform.position;
        // Same damped aim angle as Peas plus a fixed 15-degree offset (0.05*300).
        float aim_angle = -Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg * 0.85f + 0.05f * 300f;
        if (_phase == PLANT_PHASE.AIM_START && (param.phaseLength[(int)_phase] > 0))
        {//если изменение прицеливания
            float t = _time / param.phaseLength[(int)_phase];
            // Blends from the current head angle to aim_angle+360 over the phase.
            head_ra.y = t * (aim_angle + 360) + (1 - t) * head_ra.y;
        }
        else if (_phase >= PLANT_PHASE.AIM_LOOP && _phase <= PLANT_PHASE.ATTACK_GET_READY)
        {//если корректировка траектории
            head_ra.y = aim_angle;
        }
        else if (_phase == PLANT_PHASE.ATTACK_END && (param.phaseLength[(int)_phase] > 0))
        {//если возвращение после атаки
            // Reaches t=1 halfway through ATTACK_END and holds there. Angles above 180 are shifted
            // by -360 so both ends of the blend lie on the same side of the wrap.
            float t = (2 * _time) / param.phaseLength[(int)_phase];
            if (t > 1) t = 1;
            if (head_ra.y > 180f)
            {
                head_ra.y = (1 - t) * aim_angle + t * (head_ra.y - 360);
            }
            else
            {
                head_ra.y = (1 - t) * (aim_angle + 360) + t * head_ra.y;
            }
        }
        head_.localRotation = Quaternion.Euler(head_ra);
    }

    private Vector3 GetVelocity()
    {
        Vector3 aim = ((Vector3)_aimPosition) - mouth.transform.position;
        // Horizontal speed squared is 0.866025*|g|*aim.x. Vy is then chosen so that the parabola
        // under CONST.GRAVITY passes through the aim point at time aim.x/Vx. aim.x must be
        // positive, because of the square roots and the division.
        float Vx = Mathf.Sqrt(0.866025f * -CONST.GRAVITY.y * aim.x);
        float Vy = Mathf.Sqrt(-CONST.GRAVITY.y * 0.57735f * 0.5f) * (Mathf.Sqrt(aim.x) + 2 * 0.866025f * aim.y / Mathf.Sqrt(aim.x));
        return new Vector3(Vx, Vy);
    }

    public override BaseAmmo MakeShot()
    {
        BaseAmmo ammo = base.MakeShot();
        ammo.Throw(GetVelocity());
        return ammo;
    }

    public override void ShowAim()
    {
        if (_phase != PLANT_PHASE.AIM_LOOP)
            return;

        Prefabs.mat.SetPass(0);
        Vector3 velocity = GetVelocity();

        float time = 0;
        float size = 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;
        int count = 10;
        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        while (true)
        {
            // Each step advances about 0.045 units along the arc, since the time step is divided
            // by the current speed.
            time += 0.045f / Mathf.Sqrt(velocity.x * velocity.x + (velocity.y + CONST.GRAVITY.y * time) * (velocity.y + CONST.GRAVITY.y * time));
            Vector3 position = PathClass.CalculatePositionParabola(mouth.transform.position, velocity, time);
            // Stops once the arc passes column 12 or falls below row 8.
            if (position.x > PathClass.XToCellCenterX(12f) || position.y < PathClass.YToCellCenterY(8f))
                break;

            count += 1;
            // count starts at 10, so the first point is drawn, and then every tenth point, giving
            // dots about 0.45 apart.
            if (count >= 10)
            {
                count = 0;
                GL.TexCoord(new Vector3(0f, 0f, 0f));
                GL.Vertex3(position.x - size, position.y - size, 0f);
                GL.TexCoord(new Vector3(0f, 1f, 0f));
                GL.Vertex3(position.x - size, position.y + size, 0f);
                GL.TexCoord(new Vector3(1f, 1f, 0f));
                GL.Vertex3(position.x + size, position.y + size, 0f);
                GL.TexCoord(new Vector3(1f, 0f, 0f));
                GL.Vertex3(position.x + size, position.y - size, 0f);
            }
        }
        GL.End();
    }
}
