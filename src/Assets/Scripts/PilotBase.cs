/*
 * Drives a flying enemy that enters at column 12, moves left, and at up to six preselected column
 * slots drops an infantry or agent unit before flying on. Init picks the drop slots. PhaseUpdate
 * runs a phase machine of MOVE, DESCENT, ESCAPE and the two death phases, and the Start* methods
 * reset the shared _time and animation on each switch. Once no drops remain, or retirement has
 * begun, it escapes along a parabola; on death it falls along a parabola until it reaches row 9 or
 * hits another enemy. Undelivered drops score 80 points each on death or retirement.
 */
using UnityEngine;
using TorreNor;

public class PilotBase : BaseEnemy {

	/// <summary>
	/// Indices used with PlayAnim and animLength below: 0 move, 1 drop, 2 death start, 3 death
	/// loop.
	/// </summary>
	protected static readonly string[] _animName = new string[]{"mov", "at", "death", "death_loop"};
	protected float _speed;
	
	protected override string[] animName { get { return _animName; } }
	
	
	protected PILOT_PHASE _phase = PILOT_PHASE.NO;
	private bool wasView;
	
	/// <summary>
	/// Slot cursor for the drop check; it starts past the last slot and drops by one per slot
	/// window crossed, so slots are visited from 5 down to 0.
	/// </summary>
	private int d_num = 6;
	/// <summary>
	/// True for slots where a unit will be dropped; Init marks exactly _descentCount distinct
	/// slots.
	/// </summary>
	private bool[] descentPosition = new bool[6];
	private int _descentCount;
	private float[] _animSpeed;
	
	public override void Init()
	{
		base.Init();
		
		animLength = new float[4];
		for(int i = 0; i < 4; ++i)
		{
			// A missing clip gives length 0, so a phase check against it passes as soon as _time
			// is above zero.
			if(anim[_animName[i]])
				animLength[i] = anim[_animName[i]].length;
			else
				animLength[i] = 0;
		}
		
		// Pilot reads the pilot drop count, every other subclass the baron count.
		_descentCount = (GetType() != typeof(Pilot) ? GameLogic.descentParameter.countBaron : GameLogic.descentParameter.countPilot);
		
		int descentIndex;
		for(int counter = 0; counter < _descentCount; ++counter)
		{
			// Redraws until it lands on an unmarked slot, so marked slots never repeat.
			do
			{
				descentIndex = Random.Range(0, 6);
			} while(descentPosition[descentIndex]);
			descentPosition[descentIndex] = true;
		}
	}
	public void Start()
	{
		// Scaled once here; flight, escape and death velocities all read this scaled value.
		_speed *= speedScale;
	}
	
	public override void Appearance()
	{
		transform.position = new Vector3(PathClass.XToCellCenterX(12), PathClass.YToCellBottomY(0), CONST.CHARACTER_Z_OFFSET + 0.05f);
		StartMove();
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		
		// Registered with the flying depth list, which OnDestroy undoes.
		EnemyDepthSort.AddFly(transform);
	}
	public override void OnDestroy()
	{
		base.OnDestroy();
		EnemyDepthSort.RemoveFly(transform);
	}
	Vector3 _startEscapeVelocity = Vector3.zero;
	Vector3 _startEscapePosition = Vector3.zero;
	Vector3 _startDeathVelocity = Vector3.zero;
	Vector3 _startDeathPosition = Vector3.zero;
	protected override void PhaseUpdate()
	{
		switch(_phase)
		{
		case PILOT_PHASE.MOVE:
			// GetCoef scales this step; during slowdown it is forced to 0.5.
			transform.position -= _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * GetCoef();
			
			
			if(transform.position.x < PathClass.XToCellCenterX(-2))
				Destroy(gameObject);
			
			// Each slot has a one-column window: with d_num 6 the pilot must be between column
			// centers 8.25 and 9.25, then d_num -= 1 inside the index checks slot 5 and moves the
			// window to 7.25–8.25. The decrement runs only on the non-retiring branch.
			if (transform.position.x < PathClass.XToCellCenterX(d_num + 3.25f) && transform.position.x > PathClass.XToCellCenterX(d_num + 2.25f) && d_num > 0)
			{
				if (_retireStarted)
				{
					StartEscape();
				}
				else if (descentPosition[d_num -= 1])
					StartDescent(d_num);
			}
			
			// Reports the type to GameLogic once, the first time it passes column 11.
			if(!wasView)
				if (transform.position.x < PathClass.XToCellCenterX(11))
				{
					GameLogic.ViewEnemy(GetType());
					wasView = true;
				}
			
			break;
		case PILOT_PHASE.DESCENT:
			// Waits out the drop animation before choosing the next phase.
			if (_time > animLength[1])
			{
				if (_descentCount <= 0)
					StartEscape();
				else
					StartMove();
			}
			break;
		case PILOT_PHASE.DEATH_START:
		case PILOT_PHASE.DEATH_LOOP:
			// Death start plays once, then the loop animation repeats while the body keeps
			// falling.
			if(_phase == PILOT_PHASE.DEATH_START && _time > animLength[2])
			{
				_phase = PILOT_PHASE.DEATH_LOOP;
				PlayAnim(3, 0);
			}
			// nextPosition holds the previous frame's position so SetRotation can aim along this
			// frame's displacement.
			Vector3 nextPosition = transform.position;
			// Closed-form path p0 + v0·t + ½·(0.25·GRAVITY)·t², vertical term in cell units,
			// recomputed from _time each frame instead of integrated.
			transform.position = _startDeathPosition + _startDeathVelocity * _time + 0.5f * 0.25f * CONST.GRAVITY * (_time * _time) * CONST.CELL_SIZE.y;
			SetRotation(transform.position - nextPosition);
			
			
			if (transform.position.y <= PathClass.YToCellCenterY(9))
			{
				Destroy(gameObject);
			}
			
			// Probe circle sits 0.2 cell radius behind center with radius 0.4; touching a ground
			// enemy explodes the pilot.
			if (IsCollisionCircleEnemy(new Circle(new Vector2(transform.position.x - 0.2f * CONST.CELL_RADIUS, transform.position.y), 0.4f * CONST.CELL_RADIUS)).isExist)
			{
				Boom.Show(transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f);
				CameraDebug.Shake();
				Destroy(gameObject);
			}

			break;
		case PILOT_PHASE.ESCAPE:
			nextPosition = transform.position;
			// Same closed form as death but with the gravity term subtracted and scaled by 0.1,
			// starting at 1.5 times flight speed leftward.
			transform.position = _startEscapePosition + _startEscapeVelocity * _time - 0.5f * 0.1f * CONST.GRAVITY * (_time * _time) * CONST.CELL_SIZE.y;
			SetRotation(transform.position - nextPosition);
			
			
			if (transform.position.y >= PathClass.YToCellCenterY(-2))
			{
				Destroy(gameObject);
			}
			
			break;
		}
	}
	
	void StartMove()
	{
		_phase = PILOT_PHASE.MOVE;
		_time = 0;
		PlayAnim(0, _time);
	}
	void StartDescent(int position)
	{
		// Infantry with the subclass-specific chance from descentParameter, otherwise agent.
		JumpEnemy descent = (JumpEnemy)Enemies.DescentEnemy(Random.value < (GetType() != typeof(Pilot) ? GameLogic.descentParameter.infantryChanseBaron : GameLogic.descentParameter.infantryChansePilot) ? ENEMY_TYPE.INFANTRY : ENEMY_TYPE.AGENT);
		descent.Appearance(true, position);
		_time = 0;
		PlayAnim(1, _time);
		_phase = PILOT_PHASE.DESCENT;
		--_descentCount;
	}
	void StartEscape()
	{
		_startEscapePosition = transform.position;
		_startEscapeVelocity = -1.5f * Vector3.right * _speed * CONST.CELL_SIZE.x;
		_time = 0;
		PlayAnim(0, _time);
		_phase = PILOT_PHASE.ESCAPE;
	}
	#pragma warning disable 0219
	protected override void StartDeath(bool burn)
	{
		base.StartDeath(burn);
		_startDeathPosition = transform.position;
		_startDeathVelocity = -Vector3.right * _speed * CONST.CELL_SIZE.x;
		_time = 0;
		_phase = PILOT_PHASE.DEATH_START;
		PlayAnim(2, _time);
		// Example: two drops left at death gives 160 points.
		GameLogic.AddPoints(_descentCount * 80, "KILL DESCENT");
	}
	#pragma warning restore 0219
	public override void StartRetire()
	{
		base.StartRetire();
		GameLogic.AddPoints(_descentCount * 80, "KILL DESCENT");
	}
	
	public override bool CanCollide()
	{
		// Collidable only in phases whose enum value is below 2 or while escaping; descent and
		// death phases are excluded.
		return (base.CanCollide() && ((int)_phase < 2 || _phase == PILOT_PHASE.ESCAPE));
	}
	
	public override Box _GetCollider()
	{
		// Phases below 2 use a box 1.2 radius wide; later phases a 0.8-radius-wide box set lower.
		return ((int)_phase < 2 ? new Box(new Vector2(transform.position.x - 0.6f * CONST.CELL_RADIUS, transform.position.y - 0.2f * CONST.CELL_RADIUS), new Vector2(transform.position.x + 0.6f * CONST.CELL_RADIUS, transform.position.y + 0.9f * CONST.CELL_RADIUS)) : new Box(new Vector2(transform.position.x - 0.6f * CONST.CELL_RADIUS, transform.position.y - 0.4f * CONST.CELL_RADIUS), new Vector2(transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 0.7f * CONST.CELL_RADIUS)));
	}
	protected virtual IntersectResult IsCollisionCircleEnemy(Circle collider)
	{
		IntersectResult result = IntersectResult.noExist;
		// Ground enemies mid-descent and plate enemies that cannot collide are skipped; the first
		// hit found is returned.
		foreach(JumpEnemy enemy in JumpEnemy.all)
		{
			result = enemy.IsCollision(collider);
			if (!enemy.IsDescent() && result.isExist)
				return result;
		}
		
		foreach(PlateEnemy enemy in PlateEnemy.all)
		{
			result = enemy.IsCollision(collider);
			if (enemy.CanCollide() && result.isExist)
				return result;
		}
		return IntersectResult.noExist;
	}
	protected void SetRotation(Vector3 velocity)
	{
		// Rightward steps keep the last angle; a step of (-1,-1) gives atan2(1,1) = 45 degrees.
		if (velocity.x > 0) return;
		transform.eulerAngles = new Vector3(0, 0, 180.0f/Mathf.PI*(Mathf.Atan2(-velocity.y, -velocity.x)));
	}
	public override bool Slowdown(float time)
	{
		return ((int)_phase < 2 && base.Slowdown(time));
	}
	
	void SaveDefaultValues()
	{
		// Captures the unslowed speeds only the first time, so repeated slowdowns halve the
		// originals instead of compounding, and SetDefaultEffect can restore them.
		if (_animSpeed == null)
			_animSpeed = new float[]{anim[animName[0]].speed, anim[animName[1]].speed};
	}
#pragma warning disable 0618
	protected override void SetSlowdownEffect()
	{
		SaveDefaultValues();
		base.SetSlowdownEffect();
		anim[animName[0]].speed = _animSpeed[0] * 0.5f;
		anim[animName[1]].speed = _animSpeed[1] * 0.5f;
	}
	
	public override void Poison(float time)
	{
		if ((int)_phase < 2)
			base.Poison(time);
	}
	
	protected override void SetDefaultEffect()
	{
		base.SetDefaultEffect();
		if (_animSpeed != null)
		{
			anim[animName[0]].speed = _animSpeed[0];
			anim[animName[1]].speed = _animSpeed[1];
		}
	}
	protected override float GetCoef()
	{
		float coef = base.GetCoef();
		// Slowdown forces half speed while flying or dropping, whatever base returns.
		if(_slowdownTime > 0 && (_phase == PILOT_PHASE.MOVE || _phase == PILOT_PHASE.DESCENT))
			coef = 0.5f;
		return coef;
	}
#pragma warning restore 0618
	
	public override bool CanEat()
	{
		return (base.CanEat() && (int)_phase < 2);
	}
	
	public override void StartEat()
	{
		base.StartEat();
		// Freezes the current animation while being eaten.
		anim[animName[_currentAnim]].speed = 0;
	}
	
	public override void ApplyDamage(float value, bool burn)
	{
		// After the game ends only damage of 10000 or more still lands.
		if(_health <= 0 || _isEating || (GameLogic.isEnd && value < 10000))
			return;
		
		// Captured before base.ApplyDamage, which may change health; the achievement counts only
		// kills made while slowed.
		bool wasSlowdown = (_health > 0 && !_isEating && _slowdownTime > 0);
		base.ApplyDamage(value, burn);
		
		if(wasSlowdown && _health <= 0)
			APvDZ_Progress.IncParam(ACHIEVEMENT.PILOT_SLOW);
	}
	
}
