using UnityEngine;

public class PyrotechnistRocket : BaseEnemy
{
	public Node node;

	private int _y;

	private Vector3 _startFlyPosition;

	private Vector3 _endFlyPosition;

	public ParticleSystem stars;

	public ParticleEmitter fire;

	public AudioClip sound;

	protected ROCKET_PHASE _phase = ROCKET_PHASE.NO;

	private Vector3 _startScale = Vector3.zero;

	private int _target = 2;

	public override void Awake()
	{
		base.Awake();
		stars.Stop();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		EnemyDepthSort.RemoveItem(this);
		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}
	}

	public override void Init()
	{
		base.Init();
		_healthMax = (_health = 3f);
	}

	public override int GetY()
	{
		return _y;
	}

	public void Stay(int y)
	{
		_time = 0f;
		_phase = ROCKET_PHASE.STAY;
		_startScale = base.transform.localScale;
		_y = y;
		EnemyDepthSort.AddItem(this);
		stars.Play();
	}

	protected override void PhaseUpdate()
	{
		if (_phase == ROCKET_PHASE.STAY)
		{
			if (_retireStarted)
			{
				Object.Destroy(base.gameObject);
				Boom.Show(base.transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, is_damage: true);
			}
			else if (_time >= 6f)
			{
				Fly();
			}
			else
			{
				Vector3 startScale = _startScale;
				startScale.x *= 1.2f - 0.2f * Mathf.Cos(_time / 6f * Mathf.PI * 9f);
				base.transform.localScale = startScale;
			}
		}
		else if (_phase == ROCKET_PHASE.FLY)
		{
			if (_time >= 2f)
			{
				Object.Destroy(base.gameObject);
				if (_target < 2)
				{
					Boom.Show(PathClass.XYToCellCenter(2f, 4 + 2 * _target), 2f * CONST.CELL_RADIUS, 4.1f, is_damage: false);
					Fertilizer.MakeDamage(_target);
				}
			}
			else
			{
				float num = Mathf.Clamp(_time / 2f, 0f, 1f);
				num *= num * num;
				Vector3 vector = num * _endFlyPosition + (1f - num) * _startFlyPosition;
				vector += (1f - num) * num * Vector3.up * CONST.CELL_SIZE.y * 15f;
				vector.z = base.transform.position.z;
				base.transform.position = vector;
				Vector3 euler = new Vector3(num * 180f + (1f - num) * 350f, 90f, 270f);
				base.transform.localRotation = Quaternion.Euler(euler);
			}
		}
	}

	private void Fly()
	{
		_time = 0f;
		_phase = ROCKET_PHASE.FLY;
		_startFlyPosition = base.transform.position;
		if (Fertilizer.CanAttack(0) && (UnityEngine.Random.value > 0.5f || !Fertilizer.CanAttack(1)))
		{
			_target = 0;
			_endFlyPosition = PathClass.XYToCellCenter(2f, 3f);
		}
		else if (Fertilizer.CanAttack(1))
		{
			_target = 1;
			_endFlyPosition = PathClass.XYToCellCenter(2f, 5f);
		}
		else
		{
			_endFlyPosition = PathClass.XYToCellCenter(5f, -2f);
		}
		if (node != null)
		{
			node.isBusy = false;
			node = null;
		}
		stars.Stop();
		fire.emit = true;
		PlaySound(sound);
	}

	public override bool CanCollide()
	{
		return _phase == ROCKET_PHASE.STAY;
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_phase == ROCKET_PHASE.STAY)
		{
			return new TorreNor.Box(new Vector2(base.transform.position.x - 0.25f * CONST.CELL_RADIUS, base.transform.position.y), new Vector2(base.transform.position.x + 0.25f * CONST.CELL_RADIUS, base.transform.position.y + 1.25f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(base.transform.position.x, base.transform.position.y), new Vector2(base.transform.position.x, base.transform.position.y));
	}

	protected override void StartDeath(bool burn)
	{
		Object.Destroy(base.gameObject);
		int num = Boom.Show(base.transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, is_damage: true);
		while (num > 0)
		{
			APvDZ_Progress.IncParam(ACHIEVEMENT.WICK);
			num--;
		}
		GameLogic.DeathEnemy(GetType(), pointsMul);
	}

	public override bool PumpkinCollide(Node node)
	{
		if (_phase == ROCKET_PHASE.STAY && this.node.x <= node.x + 1 && this.node.x >= node.x - 1 && this.node.y <= node.y + 1 && this.node.y >= node.y - 1)
		{
			return true;
		}
		return false;
	}

	public override bool CanEat()
	{
		return base.CanEat() && _phase == ROCKET_PHASE.STAY;
	}
}
