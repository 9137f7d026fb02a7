/*
 * Drives a firework rocket through two phases, STAY then FLY. Stay() starts it: the rocket pulses
 * in place and can be hit, eaten or collided with. After 6 s Fly() picks a fertilizer target and
 * the rocket arcs over for 2 s, then damages that target. If it is retired while standing, or
 * killed at any time, it explodes where it is instead. The board node it stood on is released on
 * launch or on destroy, whichever comes first.
 */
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

	/// <summary>
	/// 0 and 1 are the two fertilizer targets; 2 means none, so the landing does no fertilizer
	/// damage.
	/// </summary>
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
		_healthMax = _health = 3f;
	}

	public override int GetY()
	{
		return _y;
	}

	public void Stay(int y)
	{
		// Resets the clock so the 6 s stay, and the pulse below, are measured from this call.
		_time = 0f;
		_phase = ROCKET_PHASE.STAY;
		_startScale = transform.localScale;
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
				Destroy(gameObject);
				Boom.Show(transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, is_damage: true);
			}
			else if (_time >= 6f)
			{
				Fly();
			}
			else
			{
				Vector3 startScale = _startScale;
				// The X scale runs from 1.0 (at t = 0, cos = 1) up to 1.4 and back, 4.5 times over
				// the 6 s stay.
				startScale.x *= 1.2f - 0.2f * Mathf.Cos(_time / 6f * Mathf.PI * 9f);
				transform.localScale = startScale;
			}
		}
		else if (_phase == ROCKET_PHASE.FLY)
		{
			if (_time >= 2f)
			{
				Destroy(gameObject);
				if (_target < 2)
				{
					// Targets 0 and 1 give rows 4 and 6, while Fly() aims the rocket at rows 3 and
					// 5.
					Boom.Show(PathClass.XYToCellCenter(2f, 4 + 2 * _target), 2f * CONST.CELL_RADIUS, 4.1f, is_damage: false);
					Fertilizer.MakeDamage(_target);
				}
			}
			else
			{
				float k = Mathf.Clamp(_time / 2f, 0f, 1f);
				// Cubing k makes the rocket start slowly and speed up. At half time k = 0.125.
				k *= k * k;
				Vector3 position = k * _endFlyPosition + (1f - k) * _startFlyPosition;
				// The (1-k)k term is zero at both ends and peaks at k = 0.5, which lifts the
				// rocket 0.25 × 15 = 3.75 cell heights above the straight line.
				position += (1f - k) * k * Vector3.up * CONST.CELL_SIZE.y * 15f;
				position.z = transform.position.z;
				transform.position = position;
				// The X angle turns from 350° at launch to 180° on landing, so the nose follows
				// the arc.
				Vector3 euler = new Vector3(k * 180f + (1f - k) * 350f, 90f, 270f);
				transform.localRotation = Quaternion.Euler(euler);
			}
		}
	}

	private void Fly()
	{
		_time = 0f;
		_phase = ROCKET_PHASE.FLY;
		_startFlyPosition = transform.position;
		// When both targets are open each has a 50% chance. If only one is open it is always
		// chosen. If neither is, the rocket flies to cell (5, -2) and _target stays 2.
		if (Fertilizer.CanAttack(0) && (Random.value > 0.5f || !Fertilizer.CanAttack(1)))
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
		// Frees the board node once the rocket leaves, so another enemy can take it.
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
			return new TorreNor.Box(new Vector2(transform.position.x - 0.25f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.25f * CONST.CELL_RADIUS, transform.position.y + 1.25f * CONST.CELL_RADIUS));
		}
		// A zero-size box at the rocket's position; CanCollide already reports false outside STAY.
		return new TorreNor.Box(new Vector2(transform.position.x, transform.position.y), new Vector2(transform.position.x, transform.position.y));
	}

	protected override void StartDeath(bool burn)
	{
		Destroy(gameObject);
		// Destroy only takes effect at the end of the frame, so transform.position can still be
		// read here.
		int hitCount = Boom.Show(transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, is_damage: true);
		// Each thing the blast hits adds one to the achievement counter.
		while (hitCount > 0)
		{
			APvDZ_Progress.IncParam(ACHIEVEMENT.WICK);
			hitCount--;
		}
		GameLogic.DeathEnemy(GetType(), pointsMul);
	}

	public override bool PumpkinCollide(Node node)
	{
		// Checks the phase first, because node is null once Fly() has run; the && stops before
		// node is used. Matches when this rocket's node is within one step of the given node on
		// both axes.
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
