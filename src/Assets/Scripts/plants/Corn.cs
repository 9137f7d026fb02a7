/*
 * Corn plant that turns its head toward the aim point and fires straight-flying CornAmmo. Once
 * upgraded past level 1, every third shot is a super shot. MakeShot counts shots in _ammoNumber.
 * NextPhase resets the count at RELOAD_END and shifts the head mesh's UVs when the next shot will
 * be super. AfterUpgrade shifts them back if the level drops to 1 or below.
 */
using UnityEngine;

public class Corn : BasePlant
{
	public SkinnedMeshRenderer	head;

	protected int	_ammoNumber;
	bool _isSuper;
	Mesh _mesh;

	public override void	Init()
	{
		param	= new PlantParameter(0, 10, 1, 0f, 0.3f);
		base.Init();
		// Runs after base.Init and changes the parameter object assigned above.
		param.phaseLength[2] *= 2f;
	}



	protected override void	RotateHead()
	{
		Vector3	euler	= head_.localRotation.eulerAngles;
		Vector3 direction	= (Vector3)_aimPosition - mouth.transform.position;
		float	angle	= -Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + 75f + 360f;

		// During AIM_START the head eases from its current Y angle to the aim angle over
		// phaseLength[1]. It holds that angle until ATTACK_END, then eases away over
		// phaseLength[5]. The length checks avoid dividing by zero.
		if (_phase == PLANT_PHASE.AIM_START && param.phaseLength[1] > 0f)
		{
			float	k	= _time / param.phaseLength[1];
			euler.y	= k * angle + (1f - k) * euler.y;
		}
		else if (_phase > PLANT_PHASE.AIM_START && _phase < PLANT_PHASE.ATTACK_END)
		{
			euler.y	= angle;
		}
		else if (_phase == PLANT_PHASE.ATTACK_END && param.phaseLength[5] > 0f)
		{
			float	k	= _time / param.phaseLength[5];
			euler.y	= (1f - k) * angle + k * euler.y;
		}
		head_.localRotation	= Quaternion.Euler(euler);
	}

	public override BaseAmmo	MakeShot()
	{
		CornAmmo	ammo	= (CornAmmo)base.MakeShot();

		// Pre-increment means shots 1 and 2 are normal and shot 3 is super when _upgradeValue > 1.
		// Only NextPhase at RELOAD_END resets the counter.
		if (++_ammoNumber >= 3)
		{
			ammo.isSuper = _upgradeValue > 1;
		}
		ammo.Throw(10f * ((Vector3)_aimPosition - mouth.transform.position).normalized);
		GameLogic.ShotTomato(false);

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

		// Places a quad every 0.45 units along the aim line until a point passes x > 5 or |y| > 4.
		while (true)
		{
			distance	+= 0.45f;
			Vector3	position = PathClass.CalculatePositionLine(mouth.transform.position, dir, distance);

			if (position.x > 5f || position.y < -4f || position.y > 4f) break;

			GL.TexCoord(new Vector3(0f, 0f, 0f));	GL.Vertex3(position.x - size, position.y - size, 0f);
			GL.TexCoord(new Vector3(0f, 1f, 0f));	GL.Vertex3(position.x - size, position.y + size, 0f);
			GL.TexCoord(new Vector3(1f, 1f, 0f));	GL.Vertex3(position.x + size, position.y + size, 0f);
			GL.TexCoord(new Vector3(1f, 0f, 0f));	GL.Vertex3(position.x + size, position.y - size, 0f);
		}
		GL.End();
	}

	protected override void	NextPhase(bool blend)
	{
		base.NextPhase(blend);

		if (_phase == PLANT_PHASE.RELOAD_END)
		{
			if (_ammoNumber >= 3)
			{
				_ammoNumber = 0;
			}

			// The head's shared mesh is copied once, so the UV edits change only this copy.
			if (_mesh == null) _mesh = Instantiate(head.sharedMesh);
			if (_upgradeValue > 1)
			{
				// Vertices 55–60 shift by the same offset CornAmmo adds to its texture when super.
				// Example: after shot 2, _ammoNumber is 2, so 2 + 1 >= 3 marks the head super.
				// After shot 3 the count resets to 0 and the head shifts back.
				if (_isSuper)
				{
					Vector2[]	uv	= _mesh.uv;
					for (int i = 55; i < 61; ++i) uv[i] -= new Vector2(0.044f, -0.83f);
					_mesh.uv	= uv;
					_isSuper	= false;
					head.sharedMesh = _mesh;
				}
				if (_ammoNumber + 1 >= 3 && !_isSuper)
				{
					Vector2[]	uv	= _mesh.uv;
					for (int i = 55; i < 61; ++i) uv[i] += new Vector2(0.044f, -0.83f);
					_mesh.uv	= uv;
					_isSuper	= true;
					head.sharedMesh = _mesh;
				}
			}

		}
	}

	public override void	StartReload()
	{
		_phase	= PLANT_PHASE.RELOAD_START;
		NextPhase(false);
	}

    public override void	AfterUpgrade()
	{
		base.AfterUpgrade();
		// _mesh is always set when _isSuper is true, because NextPhase raises the flag only after
		// making the copy.
		if (_upgradeValue <= 1 && _isSuper)
		{
			Vector2[]	uv	= _mesh.uv;
			for (int i = 55; i < 61; ++i) uv[i] -= new Vector2(0.044f, -0.83f);
			_mesh.uv	= uv;
			_isSuper	= false;
			head.sharedMesh = _mesh;
		}
	}
}
