/*
 * Implements an enemy that is thrown onto a grid node and then stands there as a target. Prepare
 * must run first to reserve a free node in column 4 or 5. Throw then starts a one-second arc
 * toward that node's cell, which PhaseUpdate animates until the plate switches to STAY. Only in
 * STAY does it collide, count as edible or count in GetCount. The static list all holds every
 * instance from Awake until OnDestroy, and OnDestroy also releases the reserved node.
 */
using UnityEngine;

[AddComponentMenu("Tower Defence/Enemies/Plate Enemy")]
public class PlateEnemy : BaseEnemy
{
	/// <summary>
	/// Length of the throw arc in seconds; PhaseUpdate divides the elapsed time by it.
	/// </summary>
	private const float TIME = 1f;

	protected PLATE_PHASE _phase = PLATE_PHASE.NO;

	private Vector3 _startThrowPosition = Vector3.zero;

	private Vector3 _endThrowPosition = Vector3.zero;

	/// <summary>
	/// Final tilt of the throw; Throw adds a random offset of up to ±10 degrees to it.
	/// </summary>
	private float _endAngle = -90f;

	private float _startAngle;

	public Node node;

	/// <summary>
	/// Row reported for depth ordering, copied from the reserved node in Throw.
	/// </summary>
	private int _y;

	/// <summary>
	/// Registry of plates, filled in Awake and emptied in OnDestroy; GetCount scans it.
	/// </summary>
	public static System.Collections.Generic.List<PlateEnemy> all = new System.Collections.Generic.List<PlateEnemy>();

	public static void Add(PlateEnemy enemy)
	{
		all.Add(enemy);
	}

	public static void Remove(PlateEnemy enemy)
	{
		all.Remove(enemy);
	}

	public override void Awake()
	{
		base.Awake();
		Add(this);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		Remove(this);
		// Removes the plate from depth sorting, which Throw added it to.
		EnemyDepthSort.RemoveItem(this);
		// Clears the busy flag so a later Prepare can pick this node again.
		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}
	}

	/// <summary>
	/// Counts only landed plates; plates still unthrown or in flight are skipped.
	/// </summary>
	public static int GetCount()
	{
		int count = 0;
		foreach (PlateEnemy item in all)
		{
			if (item._phase == PLATE_PHASE.STAY)
			{
				count++;
			}
		}
		return count;
	}

	public override void Init()
	{
		base.Init();
		_healthMax = (_health = 8f);
	}

	public override int GetY()
	{
		return _y;
	}

	/// <summary>
	/// Picks a random non-busy node in column 4 or 5 and marks it busy. It returns false and leaves
	/// node unchanged when none is free.
	/// </summary>
	public bool Prepare()
	{
		System.Collections.Generic.List<Node> freeNodes = new System.Collections.Generic.List<Node>();
		foreach (Node item in Node.all)
		{
			if ((item.x == 4 || item.x == 5) && !item.isBusy)
			{
				freeNodes.Add(item);
			}
		}
		if (freeNodes.Count == 0)
		{
			return false;
		}
		node = freeNodes[Random.Range(0, freeNodes.Count)];
		node.isBusy = true;
		return true;
	}

	public void Throw(int y)
	{
		_phase = PLATE_PHASE.THROW;
		_time = 0f;
		// Captures the current pose so the arc in PhaseUpdate starts from where the plate is now.
		_startThrowPosition = transform.position;
		_startAngle = transform.localRotation.eulerAngles.x;
		_endAngle += (Random.value * 2f - 1f) * 10f;
		_endThrowPosition = PathClass.NodeToCellBottom(node);
		_y = node.y;
		EnemyDepthSort.AddItem(this);
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_phase == PLATE_PHASE.STAY)
		{
			// Landed hitbox is 0.7 cell radius wide, centred on x, and 1.25 cell radius tall from
			// the base.
			return new TorreNor.Box(new Vector2(transform.position.x - 0.35f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.35f * CONST.CELL_RADIUS, transform.position.y + 1.25f * CONST.CELL_RADIUS));
		}
		// Outside STAY the box has zero size at the plate's position.
		return new TorreNor.Box(new Vector2(transform.position.x, transform.position.y), new Vector2(transform.position.x, transform.position.y));
	}

	public override bool CanCollide()
	{
		return _phase == PLATE_PHASE.STAY;
	}

	protected override void PhaseUpdate()
	{
		if (_phase == PLATE_PHASE.THROW)
		{
			// t runs from 0 to 1 over the throw. The lift term t(1−t) is zero at both ends and
			// peaks at t = 0.5, giving 0.25 × 10 = 2.5 cell heights.
			float t = Mathf.Clamp(_time / TIME, 0f, 1f);
			Vector3 position = t * _endThrowPosition + (1f - t) * _startThrowPosition;
			position += (1f - t) * t * Vector3.up * CONST.CELL_SIZE.y * 10f;
			// Keeps the plate's current depth rather than the target's z.
			position.z = transform.position.z;
			transform.position = position;
			Vector3 euler = new Vector3(t * _endAngle + (1f - t) * _startAngle, 90f, 270f);
			transform.localRotation = Quaternion.Euler(euler);
			// Landing happens on the first frame the time reaches TIME; the clamp has already put
			// the plate on the end point.
			if (_time >= TIME)
			{
				_phase = PLATE_PHASE.STAY;
				CameraDebug.Shake();
				GameObject effect = Object.Instantiate(Prefabs.fertelizerEffect[6]);
				effect.transform.parent = transform;
				effect.transform.position = transform.position;
			}
		}
	}

	protected override void StartDeath(bool burn)
	{
		// Only a plate past NO, so thrown or landed, leaves a break effect, placed 0.6 cell radius
		// above it.
		if (_phase > PLATE_PHASE.NO)
		{
			GameObject effect = Object.Instantiate(Prefabs.fertelizerEffect[5]);
			effect.transform.parent = transform.parent;
			effect.transform.position = transform.position + Vector3.up * 0.6f * CONST.CELL_RADIUS;
		}
		GameLogic.DeathEnemy(GetType(), pointsMul);
		Object.Destroy(gameObject);
	}

	protected override void ChangeState()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh mesh = meshFilter.mesh;
		Vector2[] uv = mesh.uv;
		// Shifts every UV right by a quarter of the texture width; each call adds another shift.
		for (int i = 0; i < uv.Length; i++)
		{
			uv[i] += Vector2.right * 0.25f;
		}
		mesh.uv = uv;
		meshFilter.mesh = mesh;
		// The base state change runs only when a skinned mesh renderer is set.
		if (smr != null)
		{
			base.ChangeState();
		}
	}

	public override bool PumpkinCollide(Node node)
	{
		// True only for a landed plate whose node lies within one column and one row of the given
		// node, which is the 3×3 block around it.
		return _phase == PLATE_PHASE.STAY && this.node.x <= node.x + 1 && this.node.x >= node.x - 1 && this.node.y <= node.y + 1 && this.node.y >= node.y - 1;
	}

	public override bool CanEat()
	{
		return base.CanEat() && _phase == PLATE_PHASE.STAY;
	}
}
