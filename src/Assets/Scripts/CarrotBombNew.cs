using TorreNor;
using UnityEngine;

/// <summary>
/// Carrot bomb new.
/// </summary>
public class CarrotBombNew : JumpEnemy
{
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		_healthMax = _health = 7f;
		animLength [2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 1.5f;
		anim [_animName [2]].speed = anim [_animName [2]].length / animLength [2];
		// Set after base.Init so it overrides whatever the base assigned.
		_back = true;
	}
	
	/// <summary>
	/// Gets the collider.
	/// </summary>
	/// <returns>The collider.</returns>
	public override Box _GetCollider ()
	{
		return new Box (new Vector2 (transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y), new Vector2 (transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 1.2f * CONST.CELL_RADIUS));
	}
	
	/// <summary>
	/// Determines whether this instance can attack.
	/// </summary>
	/// <returns><c>true</c> if this instance can attack; otherwise, <c>false</c>.</returns>
	override protected bool CanAttack ()
	{
		// Attacks only when its next node is end node 3.
		return _nextNode == Node.endNodes [3];
	}
	
	/// <summary>
	/// Starts the death.
	/// </summary>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	override protected void StartDeath (bool burn)
	{
		// Explodes where it stands and is removed at once; the base death and its animation never
		// run.
		Boom.Show (transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Changes the state.
	/// </summary>
	override protected void ChangeState ()
	{
		if (smr == null) {
			return;
		}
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
}
