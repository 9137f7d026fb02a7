/// <summary>
/// A jumping enemy with 13 health that switches to a special mode once it falls below half health.
/// On the switch it plays a start animation and a sound, then plays a shorter alternate walk clip
/// in place of the normal one. While in that mode it prefers a next cell on its current shelf. Init
/// randomizes both walk durations by up to ±15% and divides them by the jump speed multiplier for
/// the current complexity. Dying in special mode counts toward one achievement, and being destroyed
/// while eating counts toward another.
/// </summary>
public class Jackson : JumpEnemy
{
	private bool _spc;

	public UnityEngine.AudioClip specSound;

	public override void Init()
	{
		base.Init();
		_healthMax = (_health = 13f);
		// The duration is scaled by a random factor between 0.85 and 1.15. Example: Random.value 1
		// gives 1.15 / 0.5 = 2.3 seconds before dividing by the multiplier. The multiplier table
		// is indexed at complexity + 2.
		animLength[2] = (1f + (UnityEngine.Random.value * 2f - 1f) * 0.15f) / 0.5f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		// The clip speed is set so that one full pass of the clip spans exactly animLength[2].
		anim[JumpEnemy._animName[2]].speed = anim[JumpEnemy._animName[2]].length / animLength[2];
		// The same random scheme is used, times 0.4, so the alternate walk lasts 40% as long as a
		// normal walk with the same random draw.
		animLength[6] = (1f + (UnityEngine.Random.value * 2f - 1f) * 0.15f) / 0.5f * 0.4f / CONST.JUMP_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[JumpEnemy._animName[6]].speed = anim[JumpEnemy._animName[6]].length / animLength[6];
	}

	public override TorreNor.Box _GetCollider()
	{
		return new TorreNor.Box(new UnityEngine.Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS, transform.position.y), new UnityEngine.Vector2(transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 1.4f * CONST.CELL_RADIUS));
	}

	protected override float PlayAnim(int anim, float time, bool blend)
	{
		// Once special mode is on, every request for walk clip 2 is redirected to clip 6,
		// including requests made by the base class.
		if (_spc && anim == 2)
		{
			anim = 6;
		}
		return base.PlayAnim(anim, time, blend);
	}

	protected override bool StartSpecial()
	{
		// This triggers only once, and only strictly below half health. Example: 0.5 × 13 = 6.5,
		// so health 6 qualifies and health 6.5 does not.
		if (!_spc && _health < 0.5f * _healthMax)
		{
			_spc = true;
			_phase = JUMP_ENEMY_PHASE.SPECIAL_START;
			PlayAnim(10, _time);
			PlaySound(specSound);
			return true;
		}
		return false;
	}

	protected override void StartSpecialEnd()
	{
		_phase = JUMP_ENEMY_PHASE.SPECIAL_END;
		NextPhase(blend: false);
		// The comics text appears one cell above the collider centre.
		ComicsText.Appearance(GetCollider().center + CONST.CELL_RADIUS * UnityEngine.Vector2.up, COMICS_TEXT.FLASH);
	}

	protected override void StartMoveToCell(Node node)
	{
		if (!_spc)
		{
			base.StartMoveToCell(node);
		}
		else
		{
			// In special mode it searches the target's shelf list, or the other target's list if
			// that one is empty, for a node on the current shelf. If several match, the last one
			// wins.
			System.Collections.Generic.List<Node> nodes = _currentNode.shelfNodes[_target];
			if (nodes.Count <= 0)
			{
				nodes = _currentNode.shelfNodes[1 - _target];
			}
			Node sameShelfNode = null;
			foreach (Node item in nodes)
			{
				if (item.shelf == _currentNode.shelf)
				{
					sameShelfNode = item;
				}
			}
			if (sameShelfNode != null)
			{
				_nextNode = sameShelfNode;
				// The chosen node shares the current shelf, so this test always takes the walking
				// branch.
				if (_currentNode.shelf == _nextNode.shelf)
				{
					_phase = JUMP_ENEMY_PHASE.MOVE_TO_CELL;
					PlayAnim(2, _time);
				}
				else
				{
					_phase = JUMP_ENEMY_PHASE.JUMP_START;
					PlayAnim(3, _time);
				}
			}
			else
			{
				base.StartMoveToCell(node);
			}
		}
	}

	public override void ApplyDamage(float value, bool burn)
	{
		// Damage is ignored while dead or eating. Once the game has ended, only hits of 10000 or
		// more apply.
		if (!(_health <= 0f) && !_isEating && (!GameLogic.isEnd || !(value < 10000f)))
		{
			// The state is captured before the base class applies the damage, so that a killing
			// blow landed in special mode is detected.
			bool wasSpecial = _health > 0f && !_isEating && _spc;
			base.ApplyDamage(value, burn);
			if (wasSpecial && _health <= 0f)
			{
				APvDZ_Progress.IncParam(ACHIEVEMENT.FAST_JACKSON);
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (_isEating)
		{
			APvDZ_Progress.IncParam(ACHIEVEMENT.THRILLER);
		}
	}
}
