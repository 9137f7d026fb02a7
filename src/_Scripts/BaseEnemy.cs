/*
 * Base behaviour for enemies. Each instance joins the static all list in Awake and leaves it in
 * OnDestroy. LateUpdate handles pause, ticks status effects, runs the subclass PhaseUpdate and
 * refreshes the cached collider. ApplyDamage triggers StartDeath, or ChangeState on first dropping
 * to half health. Slowdown and freeze exclude each other, while poison runs alongside them and
 * deals damage over time. Eating disables collision, damage and phase updates.
 */
using UnityEngine;
using System.Collections.Generic;
using TorreNor;

public class BaseEnemy : MonoBehaviour
{
	public static List<BaseEnemy> all = new List<BaseEnemy>();
	protected const float SIZE = 0.91f;

	protected int _index;
	protected float _health;
	protected float _healthMax;
	
	protected bool _retireStarted = false;
	protected float[] animLength;
	public Animation anim;
	protected float _curAnimTime;
	protected float _time;
	
	public SkinnedMeshRenderer smr;
	public SkinnedMeshRenderer[] smrAdd;
	
	public GameObject slowdownObject;
	public GameObject freezeObject;
	public GameObject freezeDestroyObject;
	public GameObject poisonObject;
	private ParticleEmitter poisonEmitter;
	
	protected float _slowdownTime;
	protected float _freezeTime;
	protected float _poisonTime;
	
	public AudioClip deathSound;
	public AudioClip attackSound;
	
	protected ZeroZed _audio;
	
	public float pointsMul = 1;
	public float speedScale = 1f;
	
	protected bool _isEating;
	
	protected Box _collider = Box.zero;
	
	public int GetIndex()
	{
		return _index;
	}
	
	public static void Add( BaseEnemy enemy )
	{
		// The index is the list size at registration and is not updated when other enemies are
		// removed, so it need not match the current position in the list.
		enemy._index = all.Count;
		all.Add( enemy );
	}
	public static void Remove( BaseEnemy enemy )
	{
		all.Remove( enemy );
	}
	
	public virtual void Init()
	{
		
	}
	
	public virtual void Awake()
	{
		Add( this );
		Init();
		
		AddAudio();
		
		SetDefaultEffect();
		// UnsetPoisonEffect also caches poisonEmitter, which SetPoisonEffect relies on later.
		UnsetPoisonEffect();
		
		if ( freezeDestroyObject != null )
		{
			freezeDestroyObject.transform.GetComponent<ParticleSystem>().Stop();
			freezeDestroyObject.transform.GetComponent<ParticleSystem>().Clear();
		}
	}
	public virtual void OnDestroy()
	{
		Remove( this );
	}
	public virtual void Appearance()
	{
		
	}
	
	public float health
	{
		get { return _health; }
	}
	public float healthMax
	{
		get { return _healthMax; }
	}
	
	public Box GetCollider()
	{
		// LateUpdate caches this; it stays Box.zero until the first LateUpdate runs.
		return _collider;
	}
	public virtual Box _GetCollider()
	{
		// The box is one CELL_RADIUS wide, centred on x, and one CELL_RADIUS tall above the
		// position. With CELL_RADIUS 1 at (2,1) it spans (1.5,1)-(2.5,2).
		return new Box( new Vector2( transform.position.x-0.5f*CONST.CELL_RADIUS, transform.position.y ), new Vector2( transform.position.x+0.5f*CONST.CELL_RADIUS, transform.position.y + CONST.CELL_RADIUS*1 ) );
	}
	
	public virtual IntersectResult IsCollision( Circle circle )
	{
		IntersectResult intersection = IntersectResult.noExist;
		if ( CanCollide() )
			intersection = CollisionClass.GetIntersect( circle, GetCollider() );
		
		return intersection;
	}
	public virtual IntersectResult IsCollision( Segment segment )
	{
		IntersectResult intersection = IntersectResult.noExist;
		if ( CanCollide() )
			intersection = CollisionClass.GetIntersect( segment, GetCollider() );
		
		return intersection;
	}
	
	public virtual bool CanCollide()
	{
		return !_isEating;
	}
	
	public virtual bool PumpkinCollide( Node node )
	{
		return false;
	}
	
	protected virtual void StartDeath( bool burn )
	{
		PlaySound( ENEMY_SOUND.DEATH );
		
		SetDefaultEffect();
		UnsetPoisonEffect();

		if ( !poisonAch && !GameLogic.isEnd )
			APvDZ_Progress.ResetParam( ACHIEVEMENT.POISON );
		
		GameLogic.DeathEnemy( GetType(), pointsMul );
	}
	protected virtual void StartAttack()
	{
		PlaySound( ENEMY_SOUND.ATTACK );
	}
	
	public virtual void StartRetire()
	{
		_retireStarted = true;
		GameLogic.DeathEnemy( GetType(), pointsMul );
	}
	
	protected virtual string[] animName
	{
		get { return null; }
	}
	
	protected float PlayAnim( int anim, float time = 0 )
	{
		return PlayAnim( anim, time, false );
	}
	protected virtual float PlayAnim( int anim, float time, bool blend )
	{
		float animTime = 0;
		
		// A zero length marks a missing clip: the method logs, stops animation and clears
		// _currentAnim. Otherwise it returns the time left after seeking. With blend true only the
		// bookkeeping happens and nothing is played.
		if ( animLength[anim] > 0 )
		{
			if ( !blend )
			{
				this.anim.Play( animName[anim] );
				this.anim[ animName[anim] ].time = time;
			}
			_currentAnim = anim;
			
			animTime = animLength[anim] - time;
		}
		else
		{
			Debug.LogError( "NO ANIMATION: " + animName[anim] );
			this.anim.Stop();
			
			_currentAnim = -1;
		}

		return animTime;
	}
	
	
	
	protected int _currentAnim = -1;
	protected float _currentAnimPos = -1;
	
	public virtual void LateUpdate()
	{
		if ( GameLogic.isPause )
		{
			// The first paused frame saves the clip position (0 when no clip is set), stops
			// animation and pauses the freeze particles. Later paused frames see _currentAnimPos
			// >= 0 and do nothing.
			if ( anim != null && _currentAnimPos < 0 )
			{
				if ( _currentAnim >= 0 )
					_currentAnimPos = anim[ animName[_currentAnim] ].time;
				else
					_currentAnimPos = 0;
				
				anim.Stop();
				
				if ( freezeObject && freezeObject.transform.GetComponent<ParticleSystem>().isPlaying )
					freezeObject.transform.GetComponent<ParticleSystem>().Pause();
			}

			return;
		}
		
		if ( anim != null && _currentAnimPos >= 0 )
		{
			if ( _currentAnim >= 0 )
				PlayAnim( _currentAnim, _currentAnimPos );
			_currentAnimPos = -1;
		}
		
		if ( freezeObject && _freezeTime > 0 && !freezeObject.transform.GetComponent<ParticleSystem>().isPlaying )
			freezeObject.transform.GetComponent<ParticleSystem>().Play();
		
		// Phase time scales by GetCoef, while effects tick on raw frame time.
		_time += Time.deltaTime * GetCoef();
		
		UpdateEffect( Time.deltaTime );
		
		if ( !_isEating )
			PhaseUpdate();
		
		
		// Refreshed after the phase update; collision tests use this box until the next
		// LateUpdate.
		_collider = _GetCollider();
	}
	protected virtual void PhaseUpdate()
	{
		
	}
	protected virtual float GetCoef()
	{
		return 1;
	}
	
	public void ApplyDamage( float value )
	{
		ApplyDamage( value, false );
	}
	public virtual void ApplyDamage( float value, bool burn )
	{
		// Dead or eating enemies ignore damage, and after the game ends only hits of 10000 or more
		// land.
		if ( _health <= 0 || _isEating )
			return;
		if ( GameLogic.isEnd && value < 10000 )
			return;
		
		float health = _health;
		
		_health -= value;
		
		if ( _health <= 0 )
			StartDeath( burn );
		else if ( health > 0.5f*_healthMax && _health <= 0.5f*_healthMax )
			ChangeState();
	}
	
	protected virtual void ChangeState()
	{
		if ( smr != null )
		{
			// Works on a copy so the shared mesh asset stays untouched; the UVs shift by 0.25
			// along U.
			Mesh nMesh = Instantiate( smr.sharedMesh ) as Mesh;
			Vector2[] uvs = nMesh.uv;

			for( int i = 0; i < uvs.Length; i++ )
				uvs[i] += Vector2.right*0.25f;

			nMesh.uv = uvs;
			
			smr.sharedMesh = nMesh;
		}
		foreach( SkinnedMeshRenderer smr in smrAdd )
		{
			Mesh nMesh = Instantiate( smr.sharedMesh ) as Mesh;
			Vector2[] uvs = nMesh.uv;

			for( int i = 0; i < uvs.Length; i++ )
				uvs[i] += Vector2.right*0.25f;

			nMesh.uv = uvs;
			
			smr.sharedMesh = nMesh;
		}
	}
	
	public static int SlowdownAll()
	{
		// Returns how many enemies accepted the slowdown; FreezeAll below does the same.
		int slowCount = 0;
		foreach( BaseEnemy enemy in all )
		{
			if ( enemy.Slowdown( 6f ) )
				slowCount++;
		}
		return slowCount;
	}
	
	public static int FreezeAll()
	{
		int freezeCount = 0;
		foreach( BaseEnemy enemy in all )
		{
			if ( enemy.Freeze( 8f ) )
				freezeCount++;
		}
		return freezeCount;
	}
	
	public static void PoisonAll()
	{
		foreach( BaseEnemy enemy in all )
			enemy.Poison( 10f );
	}
	
	/// <summary>
	/// StartDeath reads this static flag. It is true only while poison damage is applied to a live
	/// enemy, so a poison kill does not reset the POISON progress. Other deaths reset it unless the
	/// game has ended.
	/// </summary>
	private static bool poisonAch;
	protected virtual void UpdateEffect( float deltaTime )
	{
		// Slowdown and freeze are exclusive, so only one of their timers ticks.
		if ( _slowdownTime > 0 )
		{
			_slowdownTime -= deltaTime;
			if ( _slowdownTime <= 0 )
				SetDefaultEffect();
		}
		else if ( _freezeTime > 0 )
		{
			_freezeTime -= deltaTime;
			if ( _freezeTime <= 0 )
			{
				if ( freezeDestroyObject != null )
					freezeDestroyObject.transform.GetComponent<ParticleSystem>().Play();
				
				SetDefaultEffect();
			}
		}
		if ( _poisonTime > 0 )
		{
			_poisonTime -= deltaTime;
			if ( _poisonTime <= 0 )
				UnsetPoisonEffect();
			
			// Poison deals 0.51 per second through ApplyDamage, so eating or dead enemies take
			// none. The frame that ends poison still deals its tick.
			poisonAch = _health > 0;
			ApplyDamage( 0.51f*deltaTime );
			if ( poisonAch && _health <= 0 )
				APvDZ_Progress.IncParam( ACHIEVEMENT.POISON );
			
			poisonAch = false;
		}
	}
	
	public virtual bool Slowdown( float time )
	{
		// Refused when there is no duration, no slowdownObject, or the enemy is frozen. A running
		// slowdown is extended to the longer time and never shortened.
		if ( time <= 0 || slowdownObject == null || _freezeTime > 0 )
			return false;
		
		if ( _slowdownTime <= 0 )
		{
			_slowdownTime = time;
			SetSlowdownEffect();
		}
		else
			_slowdownTime = Mathf.Max( _slowdownTime, time );

		return true;
	}
	protected virtual void SetSlowdownEffect()
	{
		slowdownObject.SetActive( true );
	}
	
	public virtual bool Freeze( float time )
	{
		if ( time <= 0 || freezeObject == null )
			return false;

		// Freeze overrides slowdown. SetDefaultEffect clears both timers, so the old freeze time
		// is saved first and the larger value is restored. Example: with 2 s left, Freeze(3) gives
		// 3; with 5 s left it stays 5.
		float freezeTime = _freezeTime;
		SetDefaultEffect();
		
		if ( freezeTime <= 0 )
			_freezeTime = time;
		else
			_freezeTime = Mathf.Max( freezeTime, time );
		
		SetFreezeEffect();
		
		return true;
	}
	protected virtual void SetFreezeEffect()
	{
		freezeObject.transform.GetComponent<ParticleSystem>().Play();
	}
	
	
	public virtual void Poison( float time )
	{
		if ( time <= 0 || poisonObject == null )
			return;

		if ( _poisonTime <= 0 )
		{
			_poisonTime = time;
			SetPoisonEffect();
		}
		else
			_poisonTime = Mathf.Max( _poisonTime, time );
	}
	
	public virtual void SetPoisonEffect()
	{
		poisonEmitter.emit = true;
	}
	public virtual void UnsetPoisonEffect()
	{
		if ( poisonObject != null )
		{
			if ( poisonEmitter == null )
				poisonEmitter = poisonObject.GetComponent<ParticleEmitter>();
            
			poisonEmitter.emit = false;
		}
		
		_poisonTime = 0;
	}
	
	
	protected virtual void SetDefaultEffect()
	{
		_slowdownTime = 0;
		if ( slowdownObject )
			slowdownObject.SetActive( false );
		
		_freezeTime = 0;
		if ( freezeObject )
		{
			freezeObject.transform.GetComponent<ParticleSystem>().Stop();
			freezeObject.transform.GetComponent<ParticleSystem>().Clear();
		}
	}
	
	public virtual int GetY()
	{
		return 0;
	}
	
	private void AddAudio()
	{
		// Sound plays from a child object with linear rolloff out to 20 units.
		GameObject audio = new GameObject( "Sound" );
		audio.transform.parent = transform;
		audio.transform.localPosition = Vector3.zero;
		_audio = audio.AddComponent<ZeroZed>();
		AudioSource source = audio.AddComponent<AudioSource>();

		source.maxDistance = 20f;
		source.rolloffMode = AudioRolloffMode.Linear;
	}
	protected void PlaySound( ENEMY_SOUND sound )
	{
		switch( sound )
		{
			case ENEMY_SOUND.DEATH:
				PlaySound( deathSound );
				break;
			case ENEMY_SOUND.ATTACK:
				PlaySound( attackSound );
				break;
		}
	}
	protected void PlaySound( AudioClip clip )
	{
		// Missing clips are skipped, and a new clip replaces any clip playing on the shared
		// source.
		if ( _audio != null && clip != null)
		{
			_audio.GetComponent<AudioSource>().clip = clip;
			_audio.GetComponent<AudioSource>().Play();
		}
	}
	
	public virtual bool CanEat()
	{
		return !_isEating && _health > 0;
	}
	
	public virtual void StartEat()
	{
		_isEating = true;
	}
}
