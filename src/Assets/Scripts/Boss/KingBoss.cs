/*
 * Runs a boss as a phase machine. When the current animation runs out, PhaseUpdate calls
 * NextPhase, which picks the next phase from loop counters, a random roll and a pending-wound
 * flag, then plays that phase's animation. ApplyDamage can cut in at once, switching to MISS or
 * WOUND, or it can set _wasWounded for NextPhase to consume later. Reaching ATTACK_END fires a
 * KingBullet, which arcs onto one of two Fertilizer slots and damages it when it lands. On
 * negative location numbers the boss starts disabled, high above the scene, and drops in with the
 * FALL phase once it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TorreNor;
using System;

using Random = UnityEngine.Random;

public class KingBoss: DefaultBoss
{
	public AudioClip[] sounds;
	
	KING_PHASE _phase = KING_PHASE.NO;
	
	/// <summary>
	/// Health fractions at which ChangeState runs, once each: the first below 75% of max health,
	/// the second below 25%. _dmg indexes the next threshold.
	/// </summary>
	float[] _percent = new float[] {0.75f, 0.25f};
	
	/// <summary>
	/// Start sets this for negative location numbers, and OnEnable consumes it to begin the
	/// drop-in.
	/// </summary>
	bool mustFall;
	
	public override void Init()
	{
		base.Init();
	
		// Holds one length per phase, indexed by phase value, so animName needs at least ALL
		// entries. A missing clip gets length 0, which makes PhaseUpdate advance past that phase
		// on its first update.
		animLength = new float[(int)KING_PHASE.ALL];
		
		for(int i = 0; i < (int)KING_PHASE.ALL; i++)
		{
			if(anim[animName[i]] != null)
				animLength[i] = anim[animName[i]].length;
			else
				animLength[i] = 0;
		}

		// Sets the number of idle loops before the next action. For negative location numbers it
		// is 1 + (int)(r*3), so 1 to 3 for r below 1; otherwise it is 2 + (int)(r*4), so 2 to 5.
		_idleLoopCount = ((GameLogic.locationNumber < 0)? 1 : 2) + (int)(Random.value*(1 + ((GameLogic.locationNumber < 0)? 3 : 5) - ((GameLogic.locationNumber < 0)? 1 : 2)));
		
		_specialCount = ((GameLogic.locationNumber < 0)? 1 : 3);
		_aimCount = ((GameLogic.locationNumber < 0)? 2 : 4);
		_deathLoopCount = ((GameLogic.locationNumber < 0)? 2 : 2);
		
		NextPhase();
	}
	
	override public void Start()
	{
		base.Start();
		
		// Start runs after the first OnEnable, so that first call sees mustFall as false.
		// Disabling the component here means the next enable, made from elsewhere, starts the
		// fall.
		mustFall = (GameLogic.locationNumber < 0);
		
		if(mustFall)
		{
			enabled = false;
			// The boss stays parked 100 units up until PhaseUpdate places it during the fall.
			transform.position += Vector3.up*100.0f;
		}
	}
	
	public void OnEnable()
	{
		if(mustFall)
		{
			mustFall = false;

			_phase = KING_PHASE.FALL;

			// The fall plays from its first frame, and PhaseUpdate computes the boss position from
			// this same timer.
			_time = 0;
			PlayAnim((int)_phase, _time);
			
			_phase = KING_PHASE.FALL;
		}
	}
	
	protected override void PhaseUpdate()
	{
		if(_phase == KING_PHASE.FALL)
		{
			// Height follows the animation: the cell Y argument is 4 - 20*(1 - t/length), which is
			// -16 at t=0, -6 halfway and 4 at the end, the same resting cell the ALL case uses.
			transform.position = new Vector3(PathClass.XToCellCenterX(10.75f), PathClass.YToCellBottomY(4.0f - 20.0f*(1 - _time/animLength[_currentAnim])), 0.6f);
		}

		if(_time >= animLength[_currentAnim])
		{
			// Subtracting the length keeps the overshoot, so the next phase starts in step rather
			// than at zero.
			_time -= animLength[_currentAnim];

			NextPhase();
		}
	}
	
	int _idleLoopCount;
	int _specialCount;
	int _aimCount;
	int _deathLoopCount;
	
	void NextPhase()
	{
		// Cases match _phase + 1, the enum value after the phase that just ended. A case that
		// doesn't assign _phase replays the same phase, which is how the idle, aim and death loops
		// repeat.
		switch(_phase + 1)
		{
		case KING_PHASE.IDLE:
			{
				_phase = KING_PHASE.IDLE;
				
				break;
			}
		case KING_PHASE.CRY:
			{
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					// One roll serves both choices. When the special counter has expired, r up to
					// 0.9 (negative locations) or 0.6 picks AIM_START over SPECIAL; otherwise r of
					// 0.5 or more picks JUMP over CRY.
					float r = Random.value;

					// The counter drops by one on each idle pass. While it stays positive, _phase
					// is left unchanged and the idle animation repeats.
					if(--_idleLoopCount <= 0)
					{
						_idleLoopCount = ((GameLogic.locationNumber < 0)? 1 : 2) + (int)(Random.value*(1 + ((GameLogic.locationNumber < 0)? 3 : 5) - ((GameLogic.locationNumber < 0)? 1 : 2)));
						
						if(--_specialCount <= 0)
						{
							_specialCount = ((GameLogic.locationNumber < 0)? 1 : 3);
							
							_phase = (r <= ((GameLogic.locationNumber < 0)? 0.9f : 0.6f))? KING_PHASE.AIM_START : KING_PHASE.SPECIAL;

							if(_phase == KING_PHASE.SPECIAL) PlaySound(sounds[5]);
						}
						else
						{
							_phase = (r >= 0.5f)? KING_PHASE.JUMP : KING_PHASE.CRY;
							
							if(_phase == KING_PHASE.CRY) PlaySound(sounds[0]); else PlaySound(sounds[1]);
						}
					}
				}
				
				break;
			}
		case KING_PHASE.JUMP:
			{
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.WOUND:
			{
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.SPECIAL:
			{
				// The damage baseline is reset here and on entering AIM_LOOP, so the wound
				// thresholds measure health lost since then.
				_prevHealth = _health;
				
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.AIM_START:
			{
				Quake();
				
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.AIM_LOOP:
			{
				_phase = KING_PHASE.AIM_LOOP;

				_prevHealth = _health;
				
				break;
			}
		case KING_PHASE.ATTACK_START:
			{
				// The aim loop repeats until _aimCount runs out, after 2 passes on negative
				// locations or 4 otherwise, and then moves on.
				if(--_aimCount <= 0)
				{
					_aimCount = ((GameLogic.locationNumber < 0)? 2 : 4);
					
					_phase = KING_PHASE.ATTACK_START;
				}
				
				break;
			}
		case KING_PHASE.ATTACK_END:
			{
				Shot();

				PlaySound(sounds[3]);
				
				_phase = KING_PHASE.ATTACK_END;
				
				break;
			}
		case KING_PHASE.MISS:
			{
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.DEATH_START:
			{
				if(WasWounded())
				{
					_phase = KING_PHASE.WOUND;
					
					PlaySound(sounds[2]);
				}
				else
				{
					_phase = KING_PHASE.IDLE;
				}
				
				break;
			}
		case KING_PHASE.DEATH_END:
			{
				// The death loop replays with sound 6 until the counter runs out, then the final
				// death phase plays with sound 7. Only Init sets this counter.
				if(--_deathLoopCount <= 0)
				{
					_phase = KING_PHASE.DEATH_END;
					
					PlaySound(sounds[7]);
				}
				else
				{
					PlaySound(sounds[6]);
				}
				
				break;
			}
		case KING_PHASE.RETIRE:
		case KING_PHASE.FALL:
			{
				// Returns before PlayAnim, so no further animation starts after the game ends.
				GameLogic.GameOver(true);

				return;
			}
		case KING_PHASE.ALL:
			{
				CameraDebug.Shake();
				_phase = KING_PHASE.IDLE;
				// Lands on the same cell the fall reached at argument 4.
				transform.position = new Vector3(PathClass.XToCellCenterX(10.75f), PathClass.YToCellBottomY(4.0f), 0.6f);

				GameObject effect = Instantiate<GameObject>(Prefabs.fertelizerEffect[2]);
				effect.transform.parent = transform;
				effect.transform.position = transform.position;
				effect.transform.localPosition -= 0.33f*Vector3.forward;

				break;
			}
		case KING_PHASE.ALL + 1:
			{
				Debug.LogError("CRITICAL ERROR!!!!");

				break;
			}
		}
		
		PlayAnim((int)_phase, _time);
	}
	
	/// <summary>
	/// Reads and clears the pending-wound flag, so one qualifying hit produces at most one WOUND
	/// through NextPhase.
	/// </summary>
	bool WasWounded()
	{
		if(_wasWounded)
		{
			_wasWounded = false;
			
			return true;
		}
		
		return false;
	}
	
	void Quake()
	{
		GameLogic.Quake();
	}
	
	public Transform bulletPosition;
	public KingBullet bulletPrefab;
	
	void Shot()
	{
		KingBullet bullet = Instantiate(bulletPrefab) as KingBullet;
		
		bullet.transform.position = bulletPosition.position;
		bullet.transform.rotation = bulletPosition.rotation;
		// The bullet is parented to the boss's parent rather than to the boss, so it doesn't
		// follow the boss's later movement.
		bullet.transform.parent = transform.parent;
		
		bullet.Shot();
	}
	
	int _dmg;
	
	bool _wasWounded;
	float _prevHealth;
	
	public override void ApplyDamage(float value, bool burn)
	{
		// The base always receives false for burn.
		base.ApplyDamage(value, false);
	
		// Nothing below runs once health is gone, or after the game has ended unless the hit is
		// 10000 or more.
		if(_health <= 0 || (GameLogic.isEnd && value < 10000.0f)) return;
		
		// On the first hit the baseline starts at full health.
		if(_prevHealth <= 0) _prevHealth = _healthMax;
		
		if(_phase == KING_PHASE.AIM_LOOP)
		{
			// While aiming, losing 5% of max health since the baseline interrupts at once with
			// MISS. For example, with max 100, baseline 100 and health 94, the loss is 0.06.
			if((_prevHealth - _health)/_healthMax >= ((GameLogic.locationNumber < 0)? 0.05f : 0.05f))
			{
				_phase = KING_PHASE.MISS;
				
				_time = 0;
				PlayAnim((int)_phase, _time);
				
				_prevHealth = _health;
				
				PlaySound(sounds[4]);
			}
		}
		else
		{
			// Outside the aim loop the bar is 5% on negative locations and 15% otherwise. Only
			// IDLE is interrupted at once; other phases set _wasWounded for NextPhase, and the
			// baseline is not reset here.
			if((_prevHealth - _health)/_healthMax >= ((GameLogic.locationNumber < 0)? 0.05f : 0.15f))
			{
				if(_phase == KING_PHASE.IDLE)
				{
					_phase = KING_PHASE.WOUND;
					
					_time = 0;
					PlayAnim((int)_phase, _time);

					PlaySound(sounds[2]);
				}
				else
				{
					_wasWounded = true;
				}
			}
		}

		// Advances at most one threshold per hit. A hit that drops health from 80% to 20% only
		// moves _dmg to 1, and the second ChangeState waits for the next damage call.
		if(_dmg < _percent.Length && _health/_healthMax < _percent[_dmg])
		{
			_dmg++;
			
			ChangeState();
		}
	}
	
	protected static readonly string[] _animName = new string[] {"idle", "idle2", "idle3", "idle4", "spc", "attack_start", "attack_loop", "attack_end1a", "attack_end1b", "attack_end2", "death_start", "death_end", "retire", "idle"};

	protected override string[] animName			{get {return _animName;}}
	
	protected override void ChangeState()
	{
		if(smr == null) return;
		
		// Works on a copy so the shared mesh asset is left alone. Each call shifts the UVs again,
		// so after both thresholds the offset is 0.5.
		Mesh mesh = Instantiate(smr.sharedMesh);
		
		Vector2[] uv = mesh.uv;
		
		int[] ind = mesh.GetIndices(1);
			
		for(int i = 0; i < uv.Length; i++)
		{
			// Every vertex not referenced by submesh 1 moves a quarter of the texture width to the
			// right.
			if(Array.IndexOf(ind, i) < 0)
				uv[i] += Vector2.right*0.25f;
		}

		mesh.uv = uv;

		smr.sharedMesh = mesh;
	}

	protected override void Death()
	{
		CameraDebug.Shake();
		
		// CONST decides whether this location and level ends in a death sequence or a retreat.
		if(CONST.MUST_BOSS_DIE(BOSS_TYPE.KING, GameLogic.locationNumber, GameLogic.levelNumber))
		{
			_phase = KING_PHASE.DEATH_START;
		}
		else
		{
			_phase = KING_PHASE.RETIRE;
		}
		
		PlayAnim((int)_phase, _time);
		
		PlaySound(sounds[6]);
	}

	override public Box _GetCollider()
	{
		// Each box rises from the feet, and its height depends on the phase: 2.5 cell radii in
		// JUMP, 2.4 in CRY, 2.1 in WOUND (where the left edge also reaches 1.5 radii) and 1.8
		// otherwise.
		if(_phase == KING_PHASE.JUMP)
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*0.7f, transform.position.y),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.4f, transform.position.y + CONST.CELL_RADIUS*2.5f));
		}
		else if(_phase == KING_PHASE.CRY)
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*0.7f, transform.position.y),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.4f, transform.position.y + CONST.CELL_RADIUS*2.4f));
		}
		else if(_phase == KING_PHASE.WOUND)
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*1.5f, transform.position.y),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.4f, transform.position.y + CONST.CELL_RADIUS*2.1f));
		}
		else
		{
			return new Box(new Vector2(transform.position.x - CONST.CELL_RADIUS*0.7f, transform.position.y),
			               new Vector2(transform.position.x + CONST.CELL_RADIUS*0.4f, transform.position.y + CONST.CELL_RADIUS*1.8f));
		}
	}
}

/// <summary>
/// Projectile that KingBoss.Shot launches: it arcs toward a Fertilizer slot until _time reaches
/// 0.4, then damages that slot.
/// </summary>
public class KingBullet: BaseEnemy
{
	Vector3 _startPosition = Vector3.zero;
	int _target = -1;
	
	public void Shot()
	{
		_startPosition = transform.position;
		_startPosition.z = -7.0f;
		transform.position = _startPosition;
		
		_time = 0;
		
		// Prefers the only slot that can be attacked. When both or neither can be, the coin flip
		// below picks one.
		if(!Fertilizer.CanAttack(0))
		{
			if(Fertilizer.CanAttack(1)) _target = 1;
		}
		else if(!Fertilizer.CanAttack(1))
		{
			_target = 0;
		}
		
		if(_target < 0) _target = (Random.value >= 0.5f)? 1 : 0;
	}
	
	protected override void PhaseUpdate()
	{
		float coef = _time/0.4f;
		
		// Moves in a straight line from the start to cell (2, 4 + 2*target), plus a lift of
		// (1-c)*c*cellHeight*(1+2*target). The lift peaks at c=0.5 with a quarter of a cell height
		// for slot 0 and three quarters for slot 1.
		transform.position =
			(1.0f - coef)*_startPosition +
			coef*PathClass.XYToCellBottom(2, 4.0f + 2*_target) + 
			Vector3.up*(1.0f - coef)*coef*CONST.CELL_SIZE.y*(1 + 2*_target);
		
		transform.Rotate(Vector3.up*Time.deltaTime*1000);
		
		if(coef >= 1)
		{
			// Destroy takes effect at the end of the frame, so the damage and explosion below
			// still run.
			Destroy(gameObject);
			
			if(_target >= 0)
			{
				Fertilizer.MakeDamage(_target);
				
				Boom.Show(transform.position, CONST.CELL_RADIUS*2.0f, 4.1f, false, 0, false);
			}
		}
	}
	
	override public Box _GetCollider()
	{
		// Zero-size box at the bullet's position.
		return new Box(new Vector2(transform.position.x, transform.position.y),
		               new Vector2(transform.position.x, transform.position.y));
	}
}
