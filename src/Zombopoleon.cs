/*
 * Boss logic built on DefaultBoss. The phase enum indexes both the animation-name table and the
 * measured clip lengths, and PhaseUpdate moves to the next phase whenever the elapsed time passes
 * the current clip's length. NextPhase picks transitions: a randomly repeated reload loop, random
 * specials, and on every eighth special turn a real attack that fires a ZombopoleonBullet. Falling
 * below 75% and then 25% health shifts the mesh UVs. Death plays a death or retire clip depending
 * on the level.
 */
using UnityEngine;

/// <summary>
/// The values double as indices into _animName and animLength, so their order must match. NO is -1,
/// so NO + 1 is RELOAD_START.
/// </summary>
public enum ZOMBOPOLEON_PHASE
{
	NO = -1,
	RELOAD_START = 0,
	RELOAD_LOOP = 1,
	RELOAD_END = 2,
	SPECIAL_1 = 3,
	SPECIAL_2 = 4,
	ATTACK_MISS_START = 5,
	ATTACK_MISS_END = 6,
	ATTACK_1_START = 7,
	ATTACK_1_END = 8,
	ATTACK_2_START = 9,
	ATTACK_2_END = 10,
	DEATH = 11,
	RETIRE = 12,
	ALL = 13,
}

public class Zombopoleon : DefaultBoss
{
	public AudioClip[] sounds;
	private bool _charged = false;
	public Transform ball;
	public ParticleSystem stars;
	private int _reloadLoopCount;
	private int _specialCount;
	public AudioSource boomSound;
	public ParticleEmitter boomFx;
	public ZombopoleonBullet bullet;
	private int _dmg = 0;
	private ZOMBOPOLEON_PHASE _phase = ZOMBOPOLEON_PHASE.NO;
	/// <summary>
	/// Health fractions in descending order; _dmg counts how many have been crossed.
	/// </summary>
	private float[] _percent = new float[]{ 0.75f, 0.25f };
	protected static readonly string[] _animName = new string[]
	{
		"idle_start", //RELOAD_START
		"idle_loop",  //RELOAD_LOOP
		"idle_end",   //RELOAD_END
		"idle2",      //SPECIAL_1
		"idle4",      //SPECIAL_2
		"idle3_start",//ATTACH_MISS_START
		"idle3_end",  //ATTACH_MISS_END
		"at_start",   //ATTACK_1_START
		"at_end",     //ATTACK_1_END
		"at2_start",  //ATTACK_2_START
		"at2_end",    //ATTACK_2_END
		"death",
		"retire",
	};
	protected override string[] animName { get { return _animName; } }
	/// <summary>
	/// Clip lengths are measured for the 13 names, and a missing clip gets length 0, so its phase
	/// ends on the first update. The loop count is 8 to 12, or 13 only when Random.value is exactly
	/// 1.
	/// </summary>
	public override void Init()
	{
		base.Init();
		animLength = new float[13];
		for(int i = 0; i < 13; i++)
			if(anim[animName[i]])
				animLength[i] = anim[animName[i]].length;
			else
				animLength[i] = 0;
		_reloadLoopCount = 8 + (int)(Random.value * 5);
		_specialCount = 8;
		NextPhase();
	}
	/// <summary>
	/// Leftover time carries into the next clip. For example, _time 1.1 against a 1.0 s clip starts
	/// the next clip 0.1 s in. Only one phase advances per update.
	/// </summary>
	protected override void PhaseUpdate()
	{
		if(_time >= animLength[_currentAnim])
		{
			_time -= animLength[_currentAnim];
			NextPhase();
		}
		if(_charged)
			ball.localScale = Vector3.zero;
	}
	/// <summary>
	/// Each case label names the phase that follows the one just finished. For example, case
	/// RELOAD_END runs when RELOAD_LOOP ends. stars is stopped on every transition and played only
	/// by StartSpecial.
	/// </summary>
	private void NextPhase()
	{
		stars.Stop();
		switch(_phase + 1)
		{
			//RELOAD_START
			case ZOMBOPOLEON_PHASE.RELOAD_START: StartReload(); break;
			//RELOAD_LOOP
			case ZOMBOPOLEON_PHASE.RELOAD_LOOP:
				ReloadLoop();
				_charged = true;
				break;
			//RELOAD_END
			case ZOMBOPOLEON_PHASE.RELOAD_END: ReloadEnd(); break;
			//SPECIAL_1
			case ZOMBOPOLEON_PHASE.SPECIAL_1: StartSpecial(); break;
			//SPECIAL_2
			case ZOMBOPOLEON_PHASE.SPECIAL_2: StartReload(); break;
			//ATTACK_MISS_START
			case ZOMBOPOLEON_PHASE.ATTACK_MISS_START: StartReload(); break;
			//ATTACK_MISS_END
			case ZOMBOPOLEON_PHASE.ATTACK_MISS_END: Miss(); break;
			//ATTACK_1_START
			case ZOMBOPOLEON_PHASE.ATTACK_1_START:
				// Reached when ATTACK_MISS_END finishes: the SPECIAL_2 clip plays next, and after
				// it the boss reloads.
				_charged = false;
				_phase = ZOMBOPOLEON_PHASE.SPECIAL_2;
				PlaySound(sounds[2]);
				break;
			//ATTACK_1_END
			case ZOMBOPOLEON_PHASE.ATTACK_1_END:
				// Runs when ATTACK_1_START ends; the increment sets the phase to ATTACK_1_END, so
				// that clip plays next.
				Shot();
				_phase++;
				break;
			//ATTACK_2_START
			case ZOMBOPOLEON_PHASE.ATTACK_2_START:
				StartReload();
				_charged = false;
				break;
			//ATTACK_2_END
			case ZOMBOPOLEON_PHASE.ATTACK_2_END:
				Shot();
				_phase++;
				break;
			//DEATH
			case ZOMBOPOLEON_PHASE.DEATH:
				StartReload();
				_charged = false;
				break;
			//RETIRE
			case ZOMBOPOLEON_PHASE.RETIRE:
			case ZOMBOPOLEON_PHASE.ALL:
				// Reached when DEATH or RETIRE finishes. It returns before PlayAnim, so no further
				// clip starts.
				GameLogic.GameOver(true);
				return;
			//CRITICAL ERROR!!!!!!
			case ZOMBOPOLEON_PHASE.ALL + 1:
				Debug.LogError("CRITICAL ERROR!!!!");
				break;
		}
		PlayAnim((int)_phase, _time);
	}
	private void StartReload()
	{
		_phase = ZOMBOPOLEON_PHASE.RELOAD_START;
	}
	private void ReloadLoop()
	{
		_charged = true;
		_phase = ZOMBOPOLEON_PHASE.RELOAD_LOOP;
	}
	/// <summary>
	/// With a count of 3, the loop clip plays three times, then RELOAD_END plays and a new count is
	/// drawn.
	/// </summary>
	private void ReloadEnd()
	{
		if((--_reloadLoopCount) <= 0)
		{
			_reloadLoopCount = 8 + (int)(Random.value * 5);
			_phase = ZOMBOPOLEON_PHASE.RELOAD_END;
		}
		else
			_phase = ZOMBOPOLEON_PHASE.RELOAD_LOOP;
	}
	/// <summary>
	/// One random draw serves both branches. Turns without an attack split roughly into thirds:
	/// SPECIAL_1 below 0.3333, SPECIAL_2 below 0.6666, otherwise a missed attack with stars.
	/// </summary>
	private void StartSpecial()
	{
		float val = Random.value;
		if((--_specialCount) <= 0)
		{
			_specialCount = 8;
			_phase = val < 0.5f ? ZOMBOPOLEON_PHASE.ATTACK_1_START : ZOMBOPOLEON_PHASE.ATTACK_2_START;
			if(_phase == ZOMBOPOLEON_PHASE.ATTACK_1_START)
				stars.Play();
		}
		else
		{
			if(val < 0.3333)
			{
				_phase = ZOMBOPOLEON_PHASE.SPECIAL_1;
				PlaySound(sounds[0]);
			}
			else if(val < 0.6666)
			{
				_phase = ZOMBOPOLEON_PHASE.SPECIAL_2;
				PlaySound(sounds[2]);
			}
			else
			{
				_phase = ZOMBOPOLEON_PHASE.ATTACK_MISS_START;
				stars.Play();
				PlaySound(sounds[1]);
			}
		}
	}
	/// <summary>
	/// Without a miss-end clip the boss goes straight to reloading. The bullet uses Fall, so it
	/// keeps target -1 and only drops.
	/// </summary>
	private void Miss()
	{
		if(animLength[(int)ZOMBOPOLEON_PHASE.ATTACK_MISS_END] > 0)
			_phase = ZOMBOPOLEON_PHASE.ATTACK_MISS_END;
		else
			StartReload();
		ZombopoleonBullet bullet = (ZombopoleonBullet)Instantiate(this.bullet);
		bullet.transform.position = boomFx.transform.position;
		bullet.transform.parent = transform.parent;
		bullet.Fall();
	}
	/// <summary>
	/// The bullet's Shot picks a target, so this bullet can deal damage.
	/// </summary>
	private void Shot()
	{
		boomSound.Play();
		boomFx.Emit();
		ZombopoleonBullet bullet = (ZombopoleonBullet)Instantiate(this.bullet);
		bullet.transform.position = boomFx.transform.position;
		bullet.transform.parent = transform.parent;
		bullet.Shot();
	}
	protected override void Death()
	{
		CameraDebug.Shake();
		if(CONST.MUST_BOSS_DIE(BOSS_TYPE.ZOMBOPOLEON, GameLogic.locationNumber, GameLogic.levelNumber))
			_phase = ZOMBOPOLEON_PHASE.DEATH;
		else
			_phase = ZOMBOPOLEON_PHASE.RETIRE;
		PlayAnim((int)_phase, _time);
	}
	/// <summary>
	/// burn is always passed to the base as false. The step is skipped after death, or after the
	/// level has ended unless value is at least 10000. Only one threshold advances per call: with
	/// max health 1000, a hit down to 200 shifts the UVs once, and the next hit shifts them a
	/// second time.
	/// </summary>
	public override void ApplyDamage(float value, bool burn)
	{
		base.ApplyDamage(value, false);
		if(_health <= 0 || (GameLogic.isEnd && value < 10000))
			return;
		if(_dmg < _percent.Length && _health / _healthMax < _percent[_dmg])
		{
			_dmg++;
			if(smr != null)
			{
				// The mesh is copied before its UVs change, so the shared mesh asset stays
				// untouched. Each step copies the already shifted mesh and adds 0.25 more.
				Mesh mesh = (Mesh)Instantiate(smr.sharedMesh);
				Vector2[] uv = mesh.uv;
				for(int i = 0; i < uv.Length; i++)
					uv[i] += new Vector2(0.25f, 0);
				mesh.uv = uv;
				smr.sharedMesh = mesh;
			}
		}
	}
	/// <summary>
	/// The box runs from (x − 1 radius, y) to (x + 0.2 radius, y + 2 radii).
	/// </summary>
	public override TorreNor.Box _GetCollider()
    {
        return new TorreNor.Box(new Vector2(transform.position.x - 1.0f * CONST.CELL_RADIUS, transform.position.y), new Vector2(transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 2.0f * CONST.CELL_RADIUS));
    }
}
