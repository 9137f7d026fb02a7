/*
 * A plant that lobs ammo on a parabola toward _aimPosition. Init stretches phase 2 and sets its
 * clip speed, and RotateHead turns the head toward the aim differently in each phase. MakeShot
 * throws ammo with the velocity from GetVelocity, and while aiming ShowAim draws the same arc as a
 * row of dots.
 */
using UnityEngine;

public class Tomato : BasePlant {
    public override void Init() {
        param = new PlantParameter(0,
            10,
            2,
            0.0f,
            0.4f );

        base.Init();
        // Phase 2 is tripled, the clip speed is set so the clip spans that length, and then the
        // phase is doubled. For example, a 1 s phase becomes 3 s for the clip and 6 s in total, so
        // the clip ends halfway through the phase.
        param.phaseLength[2] *= 3.0f;
        anim[_animName[2]].speed = anim[_animName[2]].length / param.phaseLength[2];
        param.phaseLength[2] *= 2.0f;
    }

    protected override void RotateHead() {
        Vector3 euler = head_.localRotation.eulerAngles;

        Vector3 direction = (Vector3)_aimPosition - mouth.transform.position;
        // Yaw toward the aim point, scaled by 0.85 and offset by 15 degrees.
        float phi = -Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg * 0.85f + 15.0f;
        if (_phase == PLANT_PHASE.AIM_START && param.phaseLength[1] > 0.0f) {
            float t = _time/param.phaseLength[1];
            // Blends from the head's current yaw at t = 0 to phi at t = 1 as _time runs through
            // phaseLength[1].
            euler.y = t*phi + (1.0f - t)* euler.y;
        } else  if (_phase >= PLANT_PHASE.AIM_LOOP && _phase < PLANT_PHASE.ATTACK_END) {
            euler.y = phi;
        } else if (_phase == PLANT_PHASE.ATTACK_END && param.phaseLength[5] > 0.0f) {
            // The return runs at double speed, so t reaches 1 at half of phaseLength[5] and is
            // clamped there.
            float t = 2.0f*_time / param.phaseLength[5];
            if (t > 1.0f) t = 1.0f;
            // The blend starts at phi and ends at the current yaw. Euler yaw comes back in 0 to
            // 360, so one end is shifted by 360 to put both ends on the same side of the wrap.
            if (euler.y > 180.0f) {
                euler.y = (1.0f - t) * phi + t * (euler.y - 360.0f);
            } else {
                euler.y = (1.0f - t) * (phi + 360.0f) + t * euler.y;
            }
        }

        head_.localRotation = Quaternion.Euler(euler);
    }

    protected override void NextPhase(bool blend) {
        base.NextPhase(blend);
        // The mouth renderer is hidden during ATTACK_END and RELOAD_START and shown in every other
        // phase.
        mouth.GetComponent<Renderer>().enabled =  _phase != PLANT_PHASE.ATTACK_END &&  _phase !=  PLANT_PHASE.RELOAD_START;
    }

    private Vector3 GetVelocity() {
        // Launch velocity comes from the offset S between the mouth and the aim point. It needs
        // S.x > 0, because S.x sits under a square root and also divides the y term.
        Vector3 S = (Vector3)_aimPosition - mouth.transform.position;
        Vector3 vel = new Vector3(
            Mathf.Sqrt( 0.8660254f * -CONST.GRAVITY.y * S.x), //V=  sqrt ( 3^(1/2)/2 * -g * S.x ),
            Mathf.Sqrt(-CONST.GRAVITY.y * 0.28867513f) * (Mathf.Sqrt(S.x) + 1.7320508f * S.y / Mathf.Sqrt(S.x)) ,
            0.0f);
        return vel;
    }

    public override BaseAmmo MakeShot() {
        BaseAmmo ammo = base.MakeShot();
        ammo.Throw(GetVelocity());
        GameLogic.ShotTomato(true);
        return ammo;
    }

    public override void ShowAim() {
        if (_phase != PLANT_PHASE.AIM_LOOP) return;

        Prefabs.mat.SetPass(0);
        Vector3 V = GetVelocity();

        float t = 0.0f;
        float R = 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;

        int count = 10;

        GL.Begin(GL.QUADS);
        GL.Color(Color.white);
        while (true) {
            // Steps t so that each step covers about 0.045 units of arc. The step is divided by
            // the current speed, whose vertical part is V.y + GRAVITY.y * t.
            t += 0.045f / Mathf.Sqrt(V.x * V.x + (V.y + CONST.GRAVITY.y * t) * (V.y + CONST.GRAVITY.y * t));
            Vector3 pos = PathClass.CalculatePositionParabola(mouth.transform.position, V, t);
            // Sampling stops once the arc passes the x of cell column 12 or drops below the y of
            // cell row 8.
            if (pos.x > PathClass.XToCellCenterX(12) || pos.y < PathClass.YToCellCenterY(8)) break;
            ++count;
            // count starts at 10, so the first sample is drawn and then every tenth, which puts
            // the dots about 0.45 units apart.
            if (count < 10) continue;
            count = 0;

            // Each dot is a square of side 2R with texture coordinates running 0 to 1 across its
            // corners.
            GL.TexCoord(new Vector3(0, 0, 0));
            GL.Vertex3(pos.x - R, pos.y - R, 0);
			GL.TexCoord(new Vector3(0, 1, 0));
			GL.Vertex3(pos.x - R, pos.y + R, 0);
			GL.TexCoord(new Vector3(1, 1, 0));
			GL.Vertex3(pos.x + R, pos.y + R, 0);
			GL.TexCoord(new Vector3(1, 0, 0));
			GL.Vertex3(pos.x + R, pos.y - R, 0);
        }
        GL.End();
    }
}
