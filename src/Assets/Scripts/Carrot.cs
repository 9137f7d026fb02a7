using TorreNor;
using UnityEngine;

namespace TorreNor
{
	/// <summary>
	/// Stores the squared radius at construction so distance checks can skip a square root.
	/// </summary>
	public struct Circle
	{
		public Circle(Vector2 center, float radius)
		{
			_center = center;
			_radius = radius;
			_sqrRadius = radius * radius;
		}

		public Vector2 center
		{
			get
			{
				return _center;
			}
		}

		public float radius
		{
			get
			{
				return _radius;
			}
		}

		public float sqrRadius
		{
			get
			{
				return _sqrRadius;
			}
		}

		private Vector2 _center;

		private float _radius;

		private float _sqrRadius;
	}
}

/// <summary>
/// Carrot.
/// </summary>
public class Carrot : JumpEnemy
{
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		_healthMax = _health = 7f;
		// Randomises clip 2 to (1 ± 15%) / 1.5, between about 0.567 and 0.767 seconds.
		animLength [2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;
		// Speed stretches the clip to the chosen length: a 1 s clip over 0.667 s plays at 1.5.
		anim [_animName [2]].speed = anim [_animName [2]].length / animLength [2];
	}

	/// <summary>
	/// Gets the collider.
	/// </summary>
	/// <returns>The collider.</returns>
	public override Box _GetCollider ()
	{
		return new Box (new Vector2 (transform.position.x - 0.2f * CONST.CELL_RADIUS, transform.position.y), new Vector2 (transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.2f * CONST.CELL_RADIUS));
	}

	/// <summary>
	/// Determines whether this instance can attack.
	/// </summary>
	/// <returns><c>true</c> if this instance can attack; otherwise, <c>false</c>.</returns>
	override protected bool CanAttack ()
	{
		return false;
	}

	/// <summary>
	/// Starts the death.
	/// </summary>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	override protected void StartDeath (bool burn)
	{
		// Enemies is notified before the base death logic runs.
		Enemies.KillCarrot ();
		base.StartDeath (burn);
	}

	/// <summary>
	/// Nexts the phase.
	/// </summary>
	/// <param name="blend">If set to <c>true</c> blend.</param>
	override protected void NextPhase (bool blend)
	{
		// The phase is captured before the base changes it, so the hint fires only on the switch
		// from DEATH_START to DEATH_LOOP at level location 3.
		bool wasDeathStart = _phase == JUMP_ENEMY_PHASE.DEATH_START;
		base.NextPhase (blend);
		if (wasDeathStart && _phase == JUMP_ENEMY_PHASE.DEATH_LOOP && GameLogic.levelLocationNumber == 3) {
			GameLogic.SetHint (12);
		}
	}

	/// <summary>
	/// Changes the state.
	/// </summary>
	override protected void ChangeState ()
	{
		if (smr == null) {
			return;
		}
		// The UV shift goes on a copy so the shared mesh asset stays unchanged.
		Mesh mesh = Instantiate (smr.sharedMesh);
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++) {
			uv [i] += new Vector2 (0.497f, -0.069f);
		}
		mesh.uv = uv;
		smr.sharedMesh = mesh;
	}

	/// <summary>
	/// Determines whether this instance can eat.
	/// </summary>
	/// <returns><c>true</c> if this instance can eat; otherwise, <c>false</c>.</returns>
	public override bool CanEat ()
	{
		return false;
	}

	/// <summary>
	/// Pumpkins the collide.
	/// </summary>
	/// <returns><c>true</c>, if collide was pumpkined, <c>false</c> otherwise.</returns>
	/// <param name="node">Node.</param>
	public override bool PumpkinCollide (Node node)
	{
		return false;
	}

	/// <summary>
	/// Applies the damage.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	public override void ApplyDamage (float value, bool burn)
	{
		// Hits of 5000 or more are ignored entirely.
		if (value < 5000f) {
			base.ApplyDamage (value, burn);
			return;
		}
	}

	/// <summary>
	/// Starts the retire.
	/// </summary>
	public override void StartRetire ()
	{
		// Only clears the flag; the base retire behaviour never runs.
		_retireStarted = false;
	}
}
