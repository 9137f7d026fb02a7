/*
 * Cucumber plant that turns its head toward the aim point and fires CucumberAmmo in a straight
 * line at speed 20. While in AIM_LOOP, ShowAim draws a dotted aim line that stops at a board
 * rectangle given in cell coordinates.
 */
using UnityEngine;

public class Cucumber : BasePlant
{
	public override void	Init()
	{
        param	= new PlantParameter(0, 10, 2, 0f, 0.4f);
		base.Init();
	}

	protected override void	RotateHead()
	{
		Vector3	euler	= head_.localRotation.eulerAngles;
		Vector3 direction	= (Vector3)_aimPosition - mouth.transform.position;
        // Unlike Corn, the scaled angle is added on top of the head's current Y rotation instead
        // of replacing it. AIM_START ramps it in over phaseLength[1], and ATTACK_END ramps it out
        // over phaseLength[5].
        float	angle	= -Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg * 0.85f;

        if (_phase == PLANT_PHASE.AIM_START && param.phaseLength[1] > 0f)
		{
			float	k	= _time / param.phaseLength[1];
			euler.y	+= k * angle;
		}
        else if (_phase > PLANT_PHASE.AIM_START && _phase < PLANT_PHASE.ATTACK_END)
		{
			euler.y	+= angle;
		}
		else if (_phase == PLANT_PHASE.ATTACK_END && param.phaseLength[5] > 0f)
		{
			float	k	= _time / param.phaseLength[5];
			euler.y	+= (1f - k) * angle;
		}
		head_.localRotation	= Quaternion.Euler(euler);
	}

	private Vector3	GetVelocity()
	{
		Vector3	direction	= (Vector3)_aimPosition - mouth.transform.position;

		Vector3	startVelocity	= new Vector3(
			Mathf.Sqrt(0.8660254f * -CONST.GRAVITY.y * direction.x),
			Mathf.Sqrt(-CONST.GRAVITY.y * 0.28867513f) * (Mathf.Sqrt(direction.x) + 1.7320508f * direction.y / Mathf.Sqrt(direction.x)),
			0f
		);
		return startVelocity;
	}

	public override BaseAmmo	MakeShot()
	{
		BaseAmmo	ammo	= base.MakeShot();

		// Speed is fixed at 20 whatever the distance to the target.
		Vector3 velocity	= 20f * ((Vector3)_aimPosition - mouth.transform.position).normalized;
		ammo.Throw(velocity);

		return ammo;
	}

	public override void	ShowAim()
	{
		if (_phase != PLANT_PHASE.AIM_LOOP) return;

		Prefabs.mat.SetPass(0);

		Vector3	dir = ((Vector3)_aimPosition - mouth.transform.position).normalized;
		float	distance	= 0f;
        float	size		= 0.08f * CONST.CHARACTER_SIZE_MULTIPLIER;

        GL.Begin(GL.QUADS);
		GL.Color(Color.white);

		while (true)
		{
			distance	+= 0.45f;
			Vector3	position = PathClass.CalculatePositionLine(mouth.transform.position, dir, distance);

			// Stops once a point passes the cell-center x for 12 or leaves the band between the
			// cell-center y values for 8 and -1.
			if (position.x > PathClass.XToCellCenterX(12f) || position.y < PathClass.YToCellCenterY(8f) || position.y > PathClass.YToCellCenterY(-1f)) break;

			GL.TexCoord(new Vector3(0f, 0f, 0f));	GL.Vertex3(position.x - size, position.y - size, 0f);
			GL.TexCoord(new Vector3(0f, 1f, 0f));	GL.Vertex3(position.x - size, position.y + size, 0f);
			GL.TexCoord(new Vector3(1f, 1f, 0f));	GL.Vertex3(position.x + size, position.y + size, 0f);
			GL.TexCoord(new Vector3(1f, 0f, 0f));	GL.Vertex3(position.x + size, position.y - size, 0f);
		}
		GL.End();
	}

	protected override void NextPhase(bool blend)
	{
		// Leaving AIM_LOOP never blends; every other phase passes blend through unchanged.
		base.NextPhase(blend && _phase != PLANT_PHASE.AIM_LOOP);
	}
}
