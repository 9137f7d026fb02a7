/*
 * Implements a plant that jumps onto a chosen shelf cell, waits there, and damages nearby enemies
 * with an area blast. While idle, Aim picks the shelf cell in columns 2 to 11 nearest the pointer
 * and places the arrow. Shot starts the jump, scales its length with distance and charges points.
 * UpdatePhase carries the pumpkin along a parabola, holds it on the target while attacking, and
 * watches for enemies whose PumpkinCollide accepts the node. NextPhase applies the blast at
 * ATTACK_END, and every third blast can be a stronger, wider one.
 */
using UnityEngine;

[AddComponentMenu("Tower Defence/Plants/Pumpkin")]
public class Pumpkin : BasePlant
{
	public Renderer arrow;

	/// <summary>
	/// Number of ATTACK_LOOP cycles the pumpkin waits on the target; reset to 8 after each blast.
	/// </summary>
	private int _visibleCount = 8;

	/// <summary>
	/// Home position, recorded on the first successful aim; zero means not yet recorded.
	/// </summary>
	private Vector3 _startPosition = Vector3.zero;

	private Vector3 _targetPosition = Vector3.zero;

	private Node _node;

	/// <summary>
	/// Starts at 1, so after the first blast it is 2. After the second blast it wraps to 0 and
	/// marks the third blast as super.
	/// </summary>
	protected int _ammoNumber = 1;

	private bool _isSuper;

	public SkinnedMeshRenderer smr;

	public Mesh[] meshes;

	public AudioClip jumpStart;

	public AudioClip jumpEnd;

	public override bool HitTest(Vector2 position)
	{
		Vector2 point = new Vector2(position.x - transform.position.x, position.y - transform.position.y);
		// Once a home position exists, hits are tested against it rather than the current
		// transform.
		if (_startPosition != Vector3.zero)
		{
			point = new Vector2(position.x - _startPosition.x, position.y - _startPosition.y);
		}
		return _hitRect.Contains(point);
	}

	public override void Init()
	{
		param = new PlantParameter(0, 11, 1, 0f, 0f);
		// Copies clip lengths for the first ten phases. Phase 7 is stretched 1.5 times, and its
		// clip is slowed to match.
		for (int i = 0; i < 10; i++)
		{
			if (anim[_animName[i]])
			{
				param.phaseLength[i] = anim[_animName[i]].length;
				if (i == 7)
				{
					param.phaseLength[i] *= 1.5f;
					anim[_animName[i]].speed /= 1.5f;
				}
			}
		}
		_ammoCount = param.ammoCount;
		NextPhase(false);
		AfterUpgrade();
	}

	protected override void UpdatePhase()
	{
		_time += Time.deltaTime;
		if (_time >= param.phaseLength[(int)_phase])
		{
			// Leftover time carries into the next phase. IDLE is set to NO, and ATTACK_LOOP is set
			// back to ATTACK while cycles remain, so NextPhase advances from those instead of from
			// the ended phase.
			_time -= param.phaseLength[(int)_phase];
			if (_phase == PLANT_PHASE.IDLE)
			{
				_phase = PLANT_PHASE.NO;
			}
			else if (_phase == PLANT_PHASE.ATTACK_LOOP && --_visibleCount > 0)
			{
				_phase = PLANT_PHASE.ATTACK;
			}
			NextPhase(false);
		}
		float f = _time / param.phaseLength[(int)_phase];
		if (_phase == PLANT_PHASE.AIM_LOOP)
		{
			// Moves in a straight line from home to target and adds an arc f(1−f). At f = 0.5 the
			// arc is 0.25 × 10 cell heights times the jump length; z is offset by −7.
			transform.position = (1f - f) * _startPosition + f * _targetPosition;
			transform.position += Vector3.up * f * (1f - f) * CONST.CELL_SIZE.y * 10f * param.phaseLength[2] + Vector3.forward * -7f;
		}
		else if (_phase >= PLANT_PHASE.ATTACK && _phase <= PLANT_PHASE.ATTACK_END)
		{
			transform.position = _targetPosition + Vector3.forward * -7f;
		}
		else if (_startPosition != Vector3.zero)
		{
			transform.position = _startPosition;
		}
		if (_phase == PLANT_PHASE.ATTACK_LOOP)
		{
			// Any enemy near the node ends the wait at once and advances the phase.
			foreach (BaseEnemy item in BaseEnemy.all)
			{
				if (item.PumpkinCollide(_node))
				{
					_time = 0f;
					NextPhase(true);
					break;
				}
			}
		}
		UpdateReload();
	}

	public override BaseAmmo MakeShot()
	{
		return null;
	}

	public override void Aim(Vector2 position)
	{
		if (_phase == PLANT_PHASE.IDLE)
		{
			_targetPosition = position;
			bool found = false;
			// Starts with a large value so the first valid cell always wins.
			float minSqrDistance = int.MaxValue;
			foreach (Shelf item in Shelf.all)
			{
				for (int i = item.x; i < item.x + item.width; i++)
				{
					// Measures distance from the pointer to the cell centre half a row above the
					// shelf row; only columns 2 to 11 qualify.
					float sqrMagnitude = (position - (Vector2)PathClass.XYToCellCenter(i, item.y + 0.5f)).sqrMagnitude;
					if (i >= 2 && i <= 11 && sqrMagnitude < minSqrDistance)
					{
						minSqrDistance = sqrMagnitude;
						_node = new Node(i, item.y, item);
						found = true;
					}
				}
			}
			if (!found)
			{
				// With no shelf cell in range the target is cleared, which makes Shot skip the
				// jump.
				_targetPosition = Vector3.zero;
				arrow.enabled = false;
				return;
			}
			arrow.enabled = true;
			_targetPosition.x = PathClass.XToCellCenterX(_node.x);
			// The target sits 0.15 cell height below the cell centre; the arrow is drawn back at
			// the centre.
			_targetPosition.y = PathClass.YToCellCenterY(_node.y) - 0.15f * CONST.CELL_SIZE.y;
			arrow.transform.position = _targetPosition + 0.15f * CONST.CELL_SIZE.y * Vector3.up;
			if (_startPosition == Vector3.zero)
			{
				_startPosition = transform.position;
			}
			_targetPosition.z = _startPosition.z;
		}
	}

	public override void Shot()
	{
		if (_phase == PLANT_PHASE.IDLE && _targetPosition != Vector3.zero)
		{
			_time = 0f;
			// Jump time is twice the clip length per cell radius travelled, so two radii give four
			// clip lengths. The clip speed is then set so it plays once over that time.
			param.phaseLength[2] = anim[_animName[2]].length * (_targetPosition - _startPosition).magnitude / CONST.CELL_RADIUS * 2f;
			anim[_animName[2]].speed = anim[_animName[2]].length / param.phaseLength[2];
			NextPhase(true);
			// Each jump costs 200 points; NextPhase gives 200 back if the blast takes life points.
			GameLogic.AddPoints(-200, "PUMPKIN SHOT");
		}
		arrow.enabled = false;
		Debug.Log("Shot");
		// Pressing during reload shows a speech bubble once, until _canBuble is set again.
		if (_phase >= PLANT_PHASE.RELOAD_START && _phase <= PLANT_PHASE.RELOAD_LOOP && _canBuble)
		{
			_buble = BubleText.Create(transform.position + new Vector3(0.3f, 0.6f), 4, 2.5f);
			_canBuble = false;
		}
	}

	public override void Shot(bool quake)
	{
		Debug.Log("Shot quake");
		if (quake)
		{
			arrow.enabled = false;
		}
		else
		{
			base.Shot(quake);
		}
	}

	public override void StartReload()
	{
		// Reload does not interrupt the phases from AIM_START up to RELOAD_START.
		if (_phase < PLANT_PHASE.AIM_START || _phase >= PLANT_PHASE.RELOAD_START)
		{
			_phase = PLANT_PHASE.RELOAD_START;
			_time = 0f;
			anim.Play(_animName[(int)_phase]);
		}
	}

	protected override void NextPhase(bool blend)
	{
		// From reload onward the target is cleared and the base class drives the phases.
		if (_phase >= PLANT_PHASE.RELOAD_START)
		{
			_targetPosition = Vector3.zero;
			base.NextPhase(blend);
			return;
		}
		if (_phase == PLANT_PHASE.ATTACK_END)
		{
			int outLifePoints = 0;
			// Damage is 4.01, or 6.01 once upgraded. An extra-damage upgrade adds 1.01, and the
			// gadget level adds a value from a table.
			float damage = (Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN) < 1) ? 4.01f : 6.01f;
			if (Upgrade.IsAddDamage())
			{
				damage += 1.01f;
			}
			if (GetGadgetLevel() > 0)
			{
				damage += CONST.PUMPKIN_SECRET_ADD_DAMAGE[GetGadgetLevel() - 1];
			}
			if (_isSuper)
			{
				// A super blast doubles the damage and widens the radius 1.5 times. A return of 4
				// or more from MakeDamage counts toward an achievement.
				damage *= 2f;
				int lifePoints = Boom.MakeDamage(transform.position, 1.4f * CONST.CELL_RADIUS * 1.5f, damage, true, out outLifePoints);
				GameObject effect = Object.Instantiate(Prefabs.fertelizerEffect[4]);
				effect.transform.parent = transform.parent;
				effect.transform.position = transform.position;
				ComicsText.Appearance(transform.position, COMICS_TEXT.KABOOM);
				if (lifePoints >= 4)
				{
					APvDZ_Progress.IncParam(ACHIEVEMENT.RED_PUMPKIN);
				}
			}
			else
			{
				Boom.Show(transform.position, 1.4f * CONST.CELL_RADIUS, damage, true, 0, true, out outLifePoints);
			}
			if (outLifePoints > 0)
			{
				GameLogic.AddPoints(200, "PUMPKIN HIT");
			}
			_visibleCount = 8;
			if (++_ammoNumber >= 3)
			{
				_ammoNumber = 0;
				// A blast is only marked super when the upgrade value exceeds 1.
				_isSuper = _upgradeValue > 1;
				SetSuperMaterial(_isSuper);
			}
			else
			{
				_isSuper = false;
				SetSuperMaterial(_isSuper);
			}
			if (_phase == PLANT_PHASE.VICTORY)
			{
				return;
			}
		}
		_phase++;
		// AIM_START crossfades over an eighth of the clip's play time; other phases switch at
		// once.
		if (_phase != PLANT_PHASE.AIM_START)
		{
			anim.Play(_animName[(int)_phase]);
		}
		else
		{
			anim.CrossFade(_animName[(int)_phase], anim[_animName[(int)_phase]].speed * anim[_animName[(int)_phase]].length * 0.125f);
		}
		if (_phase == PLANT_PHASE.AIM_START)
		{
			PlaySound(PUMPKIN_SOUND.JUMP_START);
		}
		else if (_phase == PLANT_PHASE.ATTACK)
		{
			PlaySound(PUMPKIN_SOUND.JUMP_END);
		}
	}

	private void SetSuperMaterial(bool isSuper)
	{
		smr.sharedMesh = meshes[isSuper ? 1 : 0];
	}

	public override void AfterUpgrade()
	{
		base.AfterUpgrade();
		if (_upgradeValue <= 1)
		{
			SetSuperMaterial(false);
		}
	}

	private void PlaySound(PUMPKIN_SOUND sound)
	{
		switch (sound)
		{
		case PUMPKIN_SOUND.JUMP_START:
			this.PlaySound(jumpStart);
			break;
		case PUMPKIN_SOUND.JUMP_END:
			this.PlaySound(jumpEnd);
			break;
		}
	}

	public override void Victory()
	{
		// Moves back to the home position before the base victory handling runs.
		if (_startPosition != Vector3.zero)
		{
			transform.position = _startPosition;
		}
		base.Victory();
	}
}
