/*
 * Implements a jumping enemy that carries a rocket with a wick. While it carries the rocket and is
 * at most walking, a wick timer counts down. When the timer runs out, the rocket pulses red and
 * sparks, and two seconds later the timer restarts. StartSpecial can drop the rocket on a free
 * node just ahead, after which the carried item's bones are hidden. StartSpecialDeath scores both
 * kills; when NextPhase lands on DEATH_SPECIAL, it destroys the enemy and sets off a blast.
 */
using UnityEngine;

[AddComponentMenu("Tower Defence/Enemies/Pyrotechnist")]
public class Pyrotechnist : JumpEnemy
{
	public PyrotechnistRocket rocket;

	public Transform[] itemBones;

	public ParticleEmitter wick;

	public ParticleEmitter fire;

	private bool _isItem = true;

	private float _wickTime;

	public Renderer rocketRenderer;

	public AudioClip[] spec_sounds;

	public override void Init()
	{
		base.Init();
		_healthMax = (_health = 10f);
		// Jump length varies by ±15% around 1/0.6 and is divided by a speed factor chosen by
		// difficulty. The clip speed is then fitted to that length.
		animLength[2] = (1f + (Random.value * 2f - 1f) * 0.15f) / 0.6f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[_animName[2]].speed = anim[_animName[2]].length / animLength[2];
		// The wick ignites after a random 10 to 18 seconds.
		_wickTime = Random.value * 8f + 10f;
	}

	public override TorreNor.Box _GetCollider()
	{
		if (_isItem)
		{
			return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.5f * CONST.CELL_RADIUS));
		}
		return new TorreNor.Box(new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS, transform.position.y + 1.3f * CONST.CELL_RADIUS));
	}

	protected override void StartEscape()
	{
		_phase = JUMP_ENEMY_PHASE.ESCAPE_START;
		PlayAnim(3, _time);
	}

	protected override bool StartSpecial()
	{
		if (_isItem && _wickTime > 0f)
		{
			Node node = null;
			foreach (Node item in Node.all)
			{
				// Looks for a free node in the same row, one column past the next node.
				if (item.y == _nextNode.y && item.x - 1 == _nextNode.x && !item.isBusy)
				{
					node = item;
					break;
				}
			}
			// The drop chance is 1/(x − 3): certain at column 4, one half at 5, down to one fifth
			// at 8.
			if (node != null && _nextNode.x <= 8 && _nextNode.x >= 4 && Random.value < 1f / (_nextNode.x - 3))
			{
				rocket.node = node;
				node.isBusy = true;
				_isItem = false;
				_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
				PlayAnim(10, _time);
				PlaySound(spec_sounds[2]);
				return true;
			}
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		base.StartSpecialEnd();
		if (rocket != null)
		{
			// Reparents the rocket to the enemy's parent so it stays on the grid when the carrier
			// moves on.
			rocket.transform.parent = transform.parent;
			rocket.GetComponent<Renderer>().enabled = true;
			rocket.Stay(_nextNode.y);
		}
	}

	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);
		// A carrier killed while still holding the rocket also scores the rocket.
		if (_isItem)
		{
			GameLogic.DeathEnemy(typeof(PyrotechnistRocket), pointsMul);
		}
	}

	public void MustFire()
	{
		// Shortens a waiting wick to 1.5 seconds; a wick that is already burning is left alone.
		if (_wickTime > 0f)
		{
			_wickTime = 1.5f;
		}
	}

	public override void LateUpdate()
	{
		// Emission is switched off every frame; sparks come only from the manual Emit below.
		wick.emit = false;
		base.LateUpdate();
		if (_phase == JUMP_ENEMY_PHASE.SPECIAL_START)
		{
			return;
		}
		if (!_isItem)
		{
			foreach (Transform bone in itemBones)
			{
				bone.localScale = Vector3.zero;
			}
		}
		else if (!GameLogic.isPause && _phase <= JUMP_ENEMY_PHASE.WALK)
		{
			bool wasWaiting = _wickTime > 0f;
			_wickTime -= Time.deltaTime;
			// Two seconds after ignition the wick resets to a new 10 to 18 second wait.
			if (_wickTime <= -2f)
			{
				_wickTime = Random.value * 8f + 10f;
				return;
			}
			if (_wickTime <= 0f)
			{
				if (wasWaiting)
				{
					PlaySound(spec_sounds[0]);
				}
				// pulse goes 0 → 0.5 → 0 over those two seconds. At −1 s, p = 0.5 gives 0.5 × 0.5
				// × 2 = 0.5.
				float pulse = (0f - _wickTime) / 2f;
				pulse = pulse * (1f - pulse) * 2f;
				itemBones[0].localScale *= 1f + pulse;
				if (_health > 0f)
				{
					rocketRenderer.material.color = Color.red * pulse + (1f - pulse) * Color.gray;
				}
				if (Random.value < 0.05f)
				{
					wick.Emit(1);
				}
			}
		}
	}

	public bool WickEnabled()
	{
		// True while the wick burns, the enemy is at most walking, and it is not on fire.
		return _wickTime < 0f && _phase <= JUMP_ENEMY_PHASE.WALK && _burnTime <= 0f;
	}

	public void StartSpecialDeath()
	{
		_time = 0f;
		_phase = JUMP_ENEMY_PHASE.DEATH_SPECIAL;
		PlayAnim(18, 0f);
		fire.emit = true;
		SetDefaultEffect();
		UnsetPoisonEffect();
		PlaySound(spec_sounds[1]);
		GameLogic.DeathEnemy(GetType(), pointsMul);
		GameLogic.DeathEnemy(typeof(PyrotechnistRocket), pointsMul);
	}

	protected override void NextPhase(bool blend)
	{
		base.NextPhase(blend);
		switch (_phase)
		{
		case JUMP_ENEMY_PHASE.DEATH_SPECIAL:
		{
			Object.Destroy(gameObject);
			// Adds one achievement step for each count the blast returns.
			for (int kills = Boom.Show(itemBones[0].position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true); kills > 0; kills--)
			{
				APvDZ_Progress.IncParam(ACHIEVEMENT.FIREWORK);
			}
			break;
		}
		}
	}
}
