using UnityEngine;

[AddComponentMenu("Tower Defence/Enemies/Plate Enemy")]
public class PlateEnemy : BaseEnemy
{
	private const float TIME = 1f;

	protected PLATE_PHASE _phase = PLATE_PHASE.NO;

	private Vector3 _startThrowPosition = Vector3.zero;

	private Vector3 _endThrowPosition = Vector3.zero;

	private float _endAngle = -90f;

	private float _startAngle;

	public Node node;

	private int _y;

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
		EnemyDepthSort.RemoveItem(this);
		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}
	}

	public static int GetCount()
	{
		int num = 0;
		foreach (PlateEnemy item in all)
		{
			if (item._phase == PLATE_PHASE.STAY)
			{
				num++;
			}
		}
		return num;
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

	public bool Prepare()
	{
		System.Collections.Generic.List<Node> list = new System.Collections.Generic.List<Node>();
		foreach (Node item in Node.all)
		{
			if ((item.x == 4 || item.x == 5) && !item.isBusy)
			{
				list.Add(item);
			}
		}
		if (list.Count == 0)
		{
			return false;
		}
		node = list[UnityEngine.Random.Range(0, list.Count)];
		node.isBusy = true;
		return true;
	}

	public void Throw(int y)
	{
		_phase = PLATE_PHASE.THROW;
		_time = 0f;
		_startThrowPosition = base.transform.position;
		_startAngle = base.transform.localRotation.eulerAngles.x;
		_endAngle += (UnityEngine.Random.value * 2f - 1f) * 10f;
		_endThrowPosition = PathClass.NodeToCellBottom(node);
		_y = node.y;
		EnemyDepthSort.AddItem(this);
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_phase == PLATE_PHASE.STAY)
		{
			return new TorreNor.Box(new Vector2(base.transform.position.x - 0.35f * CONST.CELL_RADIUS, base.transform.position.y), new Vector2(base.transform.position.x + 0.35f * CONST.CELL_RADIUS, base.transform.position.y + 1.25f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(base.transform.position.x, base.transform.position.y), new Vector2(base.transform.position.x, base.transform.position.y));
	}

	public override bool CanCollide()
	{
		return _phase == PLATE_PHASE.STAY;
	}

	protected override void PhaseUpdate()
	{
		if (_phase == PLATE_PHASE.THROW)
		{
			float num = Mathf.Clamp(_time / 1f, 0f, 1f);
			Vector3 position = num * _endThrowPosition + (1f - num) * _startThrowPosition;
			position += (1f - num) * num * Vector3.up * CONST.CELL_SIZE.y * 10f;
			position.z = base.transform.position.z;
			base.transform.position = position;
			Vector3 euler = new Vector3(num * _endAngle + (1f - num) * _startAngle, 90f, 270f);
			base.transform.localRotation = UnityEngine.Quaternion.Euler(euler);
			if (_time >= 1f)
			{
				_phase = PLATE_PHASE.STAY;
				CameraDebug.Shake();
				GameObject gameObject = UnityEngine.Object.Instantiate(Prefabs.fertelizerEffect[6]);
				gameObject.transform.parent = base.transform;
				gameObject.transform.position = base.transform.position;
			}
		}
	}

	protected override void StartDeath(bool burn)
	{
		if (_phase > PLATE_PHASE.NO)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Prefabs.fertelizerEffect[5]);
			gameObject.transform.parent = base.transform.parent;
			gameObject.transform.position = base.transform.position + Vector3.up * 0.6f * CONST.CELL_RADIUS;
		}
		GameLogic.DeathEnemy(GetType(), pointsMul);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	protected override void ChangeState()
	{
		MeshFilter component = GetComponent<MeshFilter>();
		Mesh mesh = component.mesh;
		Vector2[] uv = mesh.uv;
		for (int i = 0; i < uv.Length; i++)
		{
			uv[i] += Vector2.right * 0.25f;
		}
		mesh.uv = uv;
		component.mesh = mesh;
		if (smr != null)
		{
			base.ChangeState();
		}
	}

	public override bool PumpkinCollide(Node node)
	{
		return _phase == PLATE_PHASE.STAY && this.node.x <= node.x + 1 && this.node.x >= node.x - 1 && this.node.y <= node.y + 1 && this.node.y >= node.y - 1;
	}

	public override bool CanEat()
	{
		return base.CanEat() && _phase == PLATE_PHASE.STAY;
	}
}
