/*
 * Drives a gorilla enemy through a phase machine that is advanced by animation time. It swings
 * down on a liana, or slides down if it is big, for a number of loops set by speed. It then jumps
 * to a fertilizer slot and attacks, or moves to the second slot, and finally leaves. PhaseUpdate
 * interpolates the position inside the current phase, and NextPhase picks the next phase once the
 * clip ends. StartAttack and StartEscape only set state, because NextPhase plays the new clip
 * afterwards. Phase values double as indices into _animName, and several checks compare phases by
 * order, so the enum order must match the clip list.
 */
using UnityEngine;
using TorreNor;

public class GorillaEnemy : BaseEnemy
{
	public Liana liana;
	bool _isBig;
	protected GORILLA_PHASE _phase = GORILLA_PHASE.NO;
	/// <summary>
	/// Fertilizer slot index: 0 is the first, 1 is the second, and 2 means leaving.
	/// </summary>
	int _target = 0;

	/// <summary>
	/// Remaining and total move loops; PhaseUpdate uses their ratio as overall descent progress.
	/// </summary>
	int _moveLoopCount = 0;
	int _moveLoopTotalCount = 0;
	int _specialLoopCount = 0;
	/// <summary>
	/// Origin of the current interpolated path (jump, change or fall), captured when that phase
	/// begins.
	/// </summary>
	Vector3 _startPosition = Vector3.zero;
	public AudioClip jumpEndSound;
	public AudioClip specSound;
	protected static readonly string[] _animName = new string[11] { "mov", "jump_start", "jump_end", "change", "spc_start", "spc_loop", "at_start", "at_end", "death", "death2", "death_loop" };
	protected override string[] animName
	{
		get {
			return _animName;
		}
	}
	public bool isBig
	{
		get {
			return _isBig;
		}
	}

	public override void Init()
	{
		base.Init();
		animLength = new float[animName.Length];
		for(int i = 0; i < animName.Length; i++) {
			if(anim[animName[i]]) {
				animLength[i] = anim[animName[i]].length;
			} else {
				animLength[i] = 0f;
			}
		}
		// A gorilla counts as big exactly when its "spc_start" clip exists, so only big ones have
		// the special phases.
		_isBig = animLength[4] > 0f;
		_healthMax = !_isBig ? 9f : 10f;
		_health = _healthMax;
		// Shortens the move loop by the difficulty speed factor and speeds the clip up to match,
		// keeping motion and animation in step.
		animLength[0] = animLength[0] / CONST.OTHER_SPEED_MUL[APvDZ_Progress.complexity + 2];
		anim[_animName[0]].speed = anim[_animName[0]].length / animLength[0];
	}
	
	public override void Appearance()
	{
		transform.localScale = transform.localScale * CONST.CHARACTER_SIZE_MULTIPLIER;
		transform.position = Vector3.right * 20f;
		EnemyDepthSort.AddFly(transform);
		StartMove();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		EnemyDepthSort.RemoveFly(transform);
	}

	protected virtual void StartMove()
	{
		_phase = GORILLA_PHASE.MOVE;
		_time = 0f;
		// One loop per speedScale share of 4 (or 3 for big) loops, with at least one: speedScale 2
		// gives 2 loops, and 10 rounds to 0 and is raised to 1.
		if(!_isBig)
			_moveLoopTotalCount = _moveLoopCount = Mathf.Max(Mathf.RoundToInt(4 / speedScale), 1);
		else
			_moveLoopTotalCount = _moveLoopCount = Mathf.Max(Mathf.RoundToInt(3 / speedScale), 1);
		PlayAnim(0, _time);
	}
	
	protected override void PhaseUpdate()
	{
		// Leftover time is carried into the next phase so frame overshoot is not lost; once the
		// death clip ends, the gorilla holds in DEATH_LOOP.
		if(_time >= animLength[_currentAnim] && _phase != GORILLA_PHASE.DEATH_LOOP) {
			if(_phase != GORILLA_PHASE.DEATH_START && _phase != GORILLA_PHASE.DEATH_START_2) {
				_time -= animLength[_currentAnim];
				NextPhase();
			} else {
				_phase = GORILLA_PHASE.DEATH_LOOP;
				PlayAnim((int)_phase, 0f);
			}
		} else {
			float percent = _time / animLength[_currentAnim];
			switch(_phase) {
			case GORILLA_PHASE.MOVE:
				if(_isBig) {
					// Overall progress runs from 1 down to 0 across all loops; with 3 total loops,
					// the start of the first is 1 and the end of the last is 0, a descent of 6
					// cell heights onto cell (3, 4).
					percent = (_moveLoopCount - percent) / _moveLoopTotalCount;
					Vector3 pos = PathClass.XYToCellBottom(3f, 4f);
					pos += (6f * percent) * Vector3.up * CONST.CELL_SIZE.y;
					pos.z = transform.position.z;
					transform.position = pos;
				} else {
					percent = (_moveLoopCount - percent) / _moveLoopTotalCount;
					// Swing angle goes from π/3 down to 0 on an arc of radius 10 cell radii; at 0
					// the offset (up plus (0, -1)) cancels and the gorilla sits on cell (5, 4),
					// and the sprite tilts by the same angle.
					float angle = percent * Mathf.PI / 3f;
					Vector3 pos = PathClass.XYToCellBottom(5f, 4f);
					pos += (10f * (Vector3.up + new Vector3(Mathf.Sin(angle), -Mathf.Cos(angle), 0f))) * CONST.CELL_RADIUS;
					pos.z = transform.position.z;
					transform.position = pos;
					Vector3 rot = transform.eulerAngles;
					rot.z = angle * Mathf.Rad2Deg;
					transform.eulerAngles = rot;
				}
				break;
			case GORILLA_PHASE.JUMP_START:
				transform.position = (1f - percent) * _startPosition + percent * (PathClass.XYToCellBottom(2.25f, 4f) + Vector3.forward * _startPosition.z);
				break;
			case GORILLA_PHASE.JUMP_END:
				break;
			case GORILLA_PHASE.CHANGE:
				// Lerps to slot row (_target-1)*3+6 (row 6 for slot 1, row 9 when leaving) and
				// adds a hump percent*(1-percent)*3 cells high, peaking at 0.75 cells halfway.
				transform.position = (1f - percent) * _startPosition
					+ percent * (PathClass.XYToCellBottom(2.25f, (_target - 1) * 3 + 6) + Vector3.forward * _startPosition.z)
						+ percent * (1f - percent) * CONST.CELL_SIZE.y * 3f * Vector3.up;
				break;
			case GORILLA_PHASE.SPECIAL_START:
				break;
			case GORILLA_PHASE.SPECIAL_LOOP:
				break;
			case GORILLA_PHASE.ATTACK_START:
				break;
			case GORILLA_PHASE.ATTACK_END:
				break;
			case GORILLA_PHASE.DEATH_START:
			case GORILLA_PHASE.DEATH_START_2:
			case GORILLA_PHASE.DEATH_LOOP:
				// Falls from the death start point under gravity and is destroyed once it reaches
				// row 9's height.
				transform.position = _startPosition + CONST.GRAVITY * 0.5f * CONST.CELL_SIZE.y * _time * _time;
				if(transform.position.y <= PathClass.YToCellCenterY(9f)) {
					Destroy(gameObject);
				}
				break;
			}
		}
	}
	
	void NextPhase()
	{
		switch(_phase) {
		case GORILLA_PHASE.MOVE:
			// The liana is detached only after the last loop, by re-parenting it to the gorilla's
			// parent and enabling it, so it stays in the scene on its own.
			if((--_moveLoopCount) <= 0) {
				_startPosition = transform.position;
				_phase = GORILLA_PHASE.JUMP_START;
				if(liana != null) {
					liana.transform.parent = transform.parent;
					liana.enabled = true;
					liana = null;
				}
			}
			break;
		case GORILLA_PHASE.JUMP_START:
			// Snaps onto slot row 4 + 2*_target so the landing is exact regardless of frame
			// timing.
			Vector3 pos = PathClass.XYToCellBottom(2.25f, 4f + _target * 2f) + Vector3.forward * _startPosition.z;
			transform.position = pos;
			_startPosition = pos;
			_phase = GORILLA_PHASE.JUMP_END;
			CameraDebug.Shake();
			PlaySound(jumpEndSound);
			break;
		case GORILLA_PHASE.JUMP_END:
			if(!_retireStarted) {
				// Slot 0 is chosen when it can be attacked and either slot 1 cannot or a coin flip
				// says so; otherwise the gorilla moves to slot 1, and CHANGE then escapes if slot
				// 1 is not attackable.
				if(Fertilizer.CanAttack(0) && (!Fertilizer.CanAttack(1) || Random.value < 0.5f)) {
					StartAttack();
				} else {
					_target = 1;
					_phase = GORILLA_PHASE.CHANGE;
					_startPosition = transform.position;
				}
			} else {
				StartEscape();
			}
			break;
		case GORILLA_PHASE.CHANGE:
			if(_target == 2) {
				Destroy(gameObject);
			} else if(!_retireStarted && Fertilizer.CanAttack(1)) {
				StartAttack();
			} else {
				StartEscape();
			}
			break;
		case GORILLA_PHASE.SPECIAL_START:
			// Big gorillas repeat the special loop 5 times before attacking.
			_specialLoopCount = 5;
			_phase = GORILLA_PHASE.SPECIAL_LOOP;
			break;
		case GORILLA_PHASE.SPECIAL_LOOP:
			if((--_specialLoopCount) <= 0) {
				_phase = GORILLA_PHASE.ATTACK_START;
			}
			break;
		case GORILLA_PHASE.ATTACK_START:
			Fertilizer.MakeDamage(_target);
			base.StartAttack();
			_phase = GORILLA_PHASE.ATTACK_END;
			break;
		case GORILLA_PHASE.ATTACK_END:
			// After any attack the gorilla leaves, and CHANGE with target 2 destroys it at the
			// end.
			_target = 2;
			_phase = GORILLA_PHASE.CHANGE;
			break;
		case GORILLA_PHASE.DEATH_START:
			_phase = GORILLA_PHASE.DEATH_LOOP;
			break;
		case GORILLA_PHASE.DEATH_START_2:
			_phase = GORILLA_PHASE.DEATH_LOOP;
			break;
		}
		// Replays the clip for the new phase, or restarts the move clip when loops remain, at the
		// carried-over time.
		PlayAnim((int)_phase, _time);
	}

	void StartEscape()
	{
		_target = 2;
		_phase = GORILLA_PHASE.CHANGE;
		_startPosition = transform.position;
	}
	
	public override void StartRetire()
	{
		base.StartRetire();
		if(_isBig)
			GameLogic.AddPoints(358, "KILL BIG GORILLA");
		else
			GameLogic.AddPoints(275, "KILL GORILLA");
	}
	
	protected override void StartAttack()
	{
		if(_retireStarted) {
			StartEscape();
			return;
		}
		Vector3 pos = PathClass.XYToCellBottom(2.25f, 4f + _target * 2f) + Vector3.forward * _startPosition.z;
		transform.position = pos;
		_startPosition = pos;
		if(_isBig) {
			_phase = GORILLA_PHASE.SPECIAL_START;
			PlaySound(specSound);
		} else {
			_phase = GORILLA_PHASE.ATTACK_START;
		}
	}

	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);
		if(_isBig)
			GameLogic.AddPoints(358, "KILL BIG GORILLA");
		else
			GameLogic.AddPoints(275, "KILL GORILLA");
		// DEATH_START_2 is used when killed while still on the liana.
		if(_phase == GORILLA_PHASE.MOVE)
			_phase = GORILLA_PHASE.DEATH_START_2;
		else
			_phase = GORILLA_PHASE.DEATH_START;
		_startPosition = transform.position;
		_time = 0f;
		PlayAnim((int)_phase, _time);
		if(liana != null) {
			liana.transform.parent = transform.parent;
			liana.enabled = true;
			liana = null;
			// The achievement is counted only when the liana is still attached and BaseAmmo.ammo
			// equals 55.
			if(BaseAmmo.ammo == 55)
				APvDZ_Progress.IncParam(ACHIEVEMENT.CUT_LIANE);
		}
	}
	
	public override Box _GetCollider()
	{
		// The hit box is taller during MOVE (1.8 cell radii against 1.2).
		if(_phase == GORILLA_PHASE.MOVE) {
			return new Box(
				new Vector2(transform.position.x - 0.5f * CONST.CELL_RADIUS,
				            transform.position.y),
				new Vector2(transform.position.x + 0.5f * CONST.CELL_RADIUS,
				            transform.position.y + 1.8f * CONST.CELL_RADIUS)
				);
		} else {
			return new Box(
				new Vector2(transform.position.x - 0.4f * CONST.CELL_RADIUS,
				            transform.position.y),
				new Vector2(transform.position.x + 0.4f * CONST.CELL_RADIUS,
				            transform.position.y + 1.2f * CONST.CELL_RADIUS)
				);
		}
	}

	public override bool CanCollide()
	{
		// The gorilla can be hit only before ATTACK_END and not while leaving.
		return base.CanCollide() && _phase < GORILLA_PHASE.ATTACK_END && _target < 2;
	}

	public override bool CanEat()
	{
		return base.CanEat() && _phase < GORILLA_PHASE.ATTACK_START;
	}

	public override void StartEat()
	{
		base.StartEat();
		// Freezes the current clip while being eaten, and frees any liana.
		anim[animName[_currentAnim]].speed = 0f;
		if(liana != null) {
			liana.transform.parent = transform.parent;
			liana.enabled = true;
			liana = null;
		}
	}
	
	public override bool PumpkinCollide(Node node)
	{
		// Blocks a pumpkin only at column 2 of its current slot row, during jump or special/attack
		// phases.
		return ((_phase >= GORILLA_PHASE.SPECIAL_START && _phase <= GORILLA_PHASE.ATTACK_END)
		|| (_phase >= GORILLA_PHASE.JUMP_START && _phase <= GORILLA_PHASE.JUMP_END)) && node.x == 2 && node.y == 4 + _target * 2;
	}
}
