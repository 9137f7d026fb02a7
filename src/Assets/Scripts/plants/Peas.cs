/*
 * A plant that fires five peas in a fan toward the aim point. The head follows the aim through the
 * attack phases, and a dotted straight line shows the aim while aiming.
 */
using UnityEngine;

public class Peas : BasePlant
{
    #region private
    PeasAmmo[] ammos;
    #endregion

    public static int hitCount;

    public override void Init()
    {
        param = new PlantParameter(0, 4, 3, 3.5f, 0.13f);
        base.Init();
    }

    protected override void RotateHead()
    {
        Vector3 head_ra = head_.localRotation.eulerAngles;
        Vector3 aim = (Vector3)_aimPosition - mouth.transform.position;
        // The angle is negated and damped to 85%, then added to the head's y euler angle.
        float aim_angle = -Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg * 0.85f;

        if (_phase == PLANT_PHASE.AIM_START && (param.phaseLength[(int)_phase] > 0))
        {//если изменение прицеливания
            // t runs from 0 to 1 over the phase, so the head eases into the aim angle. The length
            // check avoids dividing by zero.
            float t = _time / param.phaseLength[(int)_phase];
            head_ra.y += t * aim_angle;
        }
        else if (_phase >= PLANT_PHASE.AIM_LOOP && _phase <= PLANT_PHASE.ATTACK_GET_READY)
        {//если корректировка траектории
            head_ra.y += aim_angle;
        }
        else if (_phase == PLANT_PHASE.ATTACK_END && (param.phaseLength[(int)_phase] > 0))
        {//если возвращение после атаки
            float t = _time / param.phaseLength[(int)_phase];
            // Mirrors AIM_START, easing the aim offset back to zero over ATTACK_END.
            head_ra.y += (1 - t) * aim_angle;
        }
        head_.localRotation = Quaternion.Euler(head_ra);
    }

    public override BaseAmmo MakeShot()
    {
        GetComponent<AudioSource>().Play();
        // Five PeasAmmo are created on the first shot and reused afterward. Reused ones are moved
        // to the mouth, reactivated and given the current wave and plant.
        if (ammos == null)
            ammos = new PeasAmmo[5];

        for (int i = 0; i < 5; i++)
        {
            if (ammos[i] == null)
                ammos[i] = (PeasAmmo)base.MakeShot();
            else
            {
                ammos[i].transform.position = mouth.transform.position;
                ammos[i].gameObject.SetActive(true);
                ammos[i].wave = _wave;
                ammos[i].plant = this;
            }

            // Offsets run -2d, -d, 0, d and 2d degrees, where d is param.ammoDispersion, centring
            // the fan on the aim line.
            float angle = (i - 2f) * param.ammoDispersion;
            Vector3 velocity = (Vector3)_aimPosition - mouth.transform.position;
            // Speed is fixed at 15 units before the random 0.9 to 1.1 factor applied in Throw.
            velocity = 15f * velocity.normalized;

            ammos[i].PeasAmmoInit();
            // Gadget level n adds PEAS_SECRET_ADD_DAMAGE[n-1], on top of the base damage set by
            // PeasAmmoInit.
            if (GetGadgetLevel() > 0) ammos[i]._damage += CONST.PEAS_SECRET_ADD_DAMAGE[GetGadgetLevel() - 1];
            ammos[i].Throw((Vector2)(Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(angle, Vector3.forward), Vector3.one).MultiplyVector(velocity) * (Random.value * 0.2f + 0.9f)));
        }
        // Fewer than 5 hits counted since the previous volley resets the achievement progress,
        // then the counter restarts for this volley.
        if (hitCount < 5)
            APvDZ_Progress.ResetParam(ACHIEVEMENT.PEAS_AMMO);
        hitCount = 0;

        // Returns null. The peas are held in the internal pool, not handed to the caller.
        return null;
    }

    public override void ShowAim()
    {
        if (_phase != PLANT_PHASE.AIM_LOOP)
            return;

        Prefabs.mat.SetPass(0);
        // The direction is normalized, so time equals distance and a dot is drawn every 0.45
        // units.
        Vector3 velocity = ((Vector3)_aimPosition - mouth.transform.position).normalized;

        float time = 0;
        // Half-size of each aim dot quad, scaled with the characters.
        float size = 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;
        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        while (true)
        {
            time += 0.45f;
            Vector3 position = PathClass.CalculatePositionLine(mouth.transform.position, velocity, time);
            // Stops once a dot passes column 12 or leaves the rows between -1 and 8.
            if (position.x > PathClass.XToCellCenterX(12f) || position.y < PathClass.YToCellCenterY(8f) || position.y > PathClass.YToCellCenterY(-1f))
                break;

            GL.TexCoord(new Vector3(0f, 0f, 0f));
            GL.Vertex3(position.x - size, position.y - size, 0f);
            GL.TexCoord(new Vector3(0f, 1f, 0f));
            GL.Vertex3(position.x - size, position.y + size, 0f);
            GL.TexCoord(new Vector3(1f, 1f, 0f));
            GL.Vertex3(position.x + size, position.y + size, 0f);
            GL.TexCoord(new Vector3(1f, 0f, 0f));
            GL.Vertex3(position.x + size, position.y - size, 0f);
        }
        GL.End();
    }
}
