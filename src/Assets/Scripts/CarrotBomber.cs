using System;
using TorreNor;
using UnityEngine;

/// <summary>
/// The type of Carrot Bomber.
/// </summary>
public class CarrotBomber : BaseEnemy
{
	/// <summary>
	/// The speed.
	/// </summary>
	protected float _speed;

	/// <summary>
	/// Can has view.
	/// </summary>
	bool wasView = false;

	/// <summary>
	/// The descent count.
	/// </summary>
	private int _descentCount = 0;

	/// <summary>
	/// Type of the box.
	/// </summary>
	public CARROT_BOX_TYPE boxType;

	/// <summary>
	/// The animation speed.
	/// </summary>
	private float[] _animSpeed;

	/// <summary>
	/// The descent position.
	/// </summary>
	private bool[] descentPosition = new bool[6];

	/// <summary>
	/// The escape start position.
	/// </summary>
	private Vector3 _startEscapePosition = Vector3.zero;

	/// <summary>
	/// The escape start velocity.
	/// </summary>
	private Vector3 _startEscapeVelocity = Vector3.zero;

	/// <summary>
	/// The death start position.
	/// </summary>
	private Vector3 _startDeathPosition = Vector3.zero;

	/// <summary>
	/// The death start velocity.
	/// </summary>
	private Vector3 _startDeathVelocity = Vector3.zero;

	/// <summary>
	/// The animation name.
	/// </summary>
	/// <value>
	/// The name of the animation.
	/// </value>
	override protected string[] animName { get { return _animName; } }
	
	/// <summary>
	/// Name of the animation.
	/// </summary>
	static readonly protected string[] _animName = new string[] { "mov", "at", "death", "death_loop" };
	
	/// <summary>
	/// The phase.
	/// </summary>
	protected BOMBER_PHASE _phase = BOMBER_PHASE.NO;

    /// <summary>
    /// Starts at -1 so the first pre-increment below checks slot 0.
    /// </summary>
    private int d_num = -1;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		animLength = new float[4];
		int i = 0;
		while (i < 4) {
			if (anim[_animName[i]] != null) {
				animLength[i] = anim[_animName[i]].length;
			} else {
				animLength[i] = 0f;
			}
			i++;
		}
		// One drop slot is picked at random. Only slots 4 and 5 pass the filter, so _descentCount
		// above 2 would make the do-while loop run forever.
		_descentCount = 1;
		int j = 0;
		while (j < _descentCount) {
			int descentIndex;
			do {
				descentIndex = UnityEngine.Random.Range (0, 6);
			} while (descentPosition[descentIndex] || descentIndex <= 3);
			descentPosition[descentIndex] = true;
			j++;
		}
		_healthMax = _health = 5f;
		_speed = 1.75f;
	}

	/// <summary>
	/// The appearance - start show on scene.
	/// </summary>
	public override void Appearance ()
	{
		// Spawns at column -1, left of the field, with x scale flipped so it faces right.
		transform.position = new Vector3 (PathClass.XToCellCenterX (-1f), PathClass.YToCellBottomY (0f), 0.05f);
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		Vector3 localScale = transform.localScale;
		localScale.x *= -1f;
		transform.localScale = localScale;
		StartMove ();
		// Registered as a flyer for depth sorting; OnDestroy removes it.
		EnemyDepthSort.AddFly (transform);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		EnemyDepthSort.RemoveFly (transform);
	}

	/// <summary>
	/// Phases the update.
	/// </summary>
	override protected void PhaseUpdate ()
	{
		switch (_phase) {
		case BOMBER_PHASE.MOVE:
			// Moves right at _speed cells per second, scaled by the slowdown coefficient.
			transform.position += _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * GetCoef ();
			if (transform.position.x > PathClass.XToCellCenterX (13f)) {
				Destroy (gameObject);
			}
            // Between columns d_num+4.25 and d_num+5.25, d_num advances by one and that slot is
            // checked. For example, from -1, passing column 3.25 checks slot 0. The window then
            // moves a cell ahead, so each slot is checked once.
            if(transform.position.x > PathClass.XToCellCenterX(d_num + 4.25f))
            {
                if(transform.position.x < PathClass.XToCellCenterX(d_num + 5.25f) && d_num < 5)
                {
                    if (descentPosition[d_num += 1])
                    {
                        StartDescent(d_num);
                    }
                }
            }
            if(!wasView)
            {
                if(transform.position.x < PathClass.XToCellCenterX(11))
                {
                    wasView = true;
                    GameLogic.ViewEnemy(GetType());
                }
            }
			break;
		case BOMBER_PHASE.DESCENT:
			// After the drop clip finishes, the bomber escapes if no drops remain, otherwise it
			// keeps flying.
			if (_time > animLength[1]) {
				if (_descentCount <= 0) {
					StartEscape();
				} else {
					StartMove();
				}
			}
			break;
		case BOMBER_PHASE.DEATH_START:
		case BOMBER_PHASE.DEATH_LOOP:
		{
			if (_phase == BOMBER_PHASE.DEATH_START && _time > animLength[2]) {
				_phase = BOMBER_PHASE.DEATH_LOOP;
				PlayAnim(3, 0f);
			}
			Vector3 lastPosition = transform.position;
			// Falling arc: start + v·t + 0.125·GRAVITY·t²·cell height. It is removed below row 9.
			transform.position = _startDeathPosition + _startDeathVelocity * _time + 0.125f * CONST.GRAVITY * _time * _time * CONST.CELL_SIZE.y;
			SetRotation(transform.position - lastPosition);
			if (transform.position.y <= PathClass.YToCellCenterY(9f)) {
				Destroy (gameObject);
			}
			// Circle centred 0.2 cell radius left of the body; touching an enemy makes it explode.
			Circle collider = new Circle(new Vector2(transform.position.x - 0.2f * CONST.CELL_RADIUS, transform.position.y), 0.4f * CONST.CELL_RADIUS);
			if (IsCollisionCircleEnemy(collider).isExist) {
				Boom.Show (transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
				CameraDebug.Shake ();
				Destroy (gameObject);
			}
			break;
		}
		case BOMBER_PHASE.ESCAPE:
		{
			Vector3 lastPosition = transform.position;
			// The gravity term has the opposite sign and a smaller factor than in the death arc,
			// so it climbs away. It is removed past row -2.
			transform.position = _startEscapePosition + _startEscapeVelocity * _time - 0.05f * CONST.GRAVITY * _time * _time * CONST.CELL_SIZE.y;
			SetRotation(transform.position - lastPosition);
			if (transform.position.y >= PathClass.YToCellCenterY(-2f)) {
				Destroy (gameObject);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Starts the move.
	/// </summary>
	private void StartMove()
	{
		_phase = BOMBER_PHASE.MOVE;
		_time = 0f;
		PlayAnim (0);
	}

	/// <summary>
	/// Starts the descent.
	/// </summary>
	/// <param name="position">Position.</param>
	private void StartDescent(int position)
	{
		// The spawned enemy is cast to JumpEnemy and then CarrotBox; the casts throw if PILOT_GOOD
		// spawns anything else.
		JumpEnemy jumpEnemy = (JumpEnemy)Enemies.DescentEnemy (ENEMY_TYPE.PILOT_GOOD);
		jumpEnemy.Appearance (true, position);
		((CarrotBox)jumpEnemy).boxType = boxType;
		_time = 0f;
		PlayAnim (1, _time);
		_phase = BOMBER_PHASE.DESCENT;
		_descentCount--;
	}

	/// <summary>
	/// Starts the escape.
	/// </summary>
	private void StartEscape()
	{
		_startEscapePosition = transform.position;
		// Escapes sideways at 1.5 times move speed.
		_startEscapeVelocity = 1.5f * Vector3.right * _speed * CONST.CELL_SIZE.x;
		_time = 0f;
		PlayAnim (0, _time);
		_phase = BOMBER_PHASE.ESCAPE;
	}

	/// <summary>
	/// Starts the death.
	/// </summary>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	override protected void StartDeath (bool burn)
	{
		base.StartDeath (burn);
		_startDeathPosition = transform.position;
		// Falls drifting left at move speed, opposite to its flight.
		_startDeathVelocity = -Vector3.right * _speed * CONST.CELL_SIZE.x;
		_time = 0f;
		_phase = BOMBER_PHASE.DEATH_START;
		PlayAnim (2, _time);
	}

	/// <summary>
	/// Determines whether this instance can slow down.
	/// </summary>
	/// <returns><c>true</c> if this instance can slow down; otherwise, <c>false</c>.</returns>
	public override bool CanCollide ()
	{
		return false;
	}

	/// <summary>
	/// Gets the collider.
	/// </summary>
	/// <returns>The collider.</returns>
	override public Box _GetCollider ()
	{
		// Relies on enum order: phases before DEATH_START count as alive and use the wider box.
		if (_phase < BOMBER_PHASE.DEATH_START) {
			return new Box (new Vector2 (transform.position.x - 0.6f * CONST.CELL_RADIUS, transform.position.y - 0.2f * CONST.CELL_RADIUS), new Vector2 (transform.position.x + 0.6f * CONST.CELL_RADIUS, transform.position.y + 0.9f * CONST.CELL_RADIUS));
		}
		return new Box (new Vector2 (transform.position.x - 0.6f * CONST.CELL_RADIUS, transform.position.y - 0.4f * CONST.CELL_RADIUS), new Vector2 (transform.position.x + 0.2f * CONST.CELL_RADIUS, transform.position.y + 0.7f * CONST.CELL_RADIUS));
	}

	/// <summary>
	/// Determines whether this instance is collision circle enemy the specified collider.
	/// </summary>
	/// <returns><c>true</c> if this instance is collision circle enemy the specified collider; otherwise, <c>false</c>.</returns>
	/// <param name="collider">Collider.</param>
	virtual protected IntersectResult IsCollisionCircleEnemy(Circle collider)
	{
		return IntersectResult.noExist;
	}
	
	/// <summary>
	/// Sets the rotation.
	/// </summary>
	/// <param name="velocity">Velocity.</param>
	protected void SetRotation(Vector3 velocity)
	{
		// Only leftward or zero motion updates rotation, so the rightward escape keeps the last
		// angle.
		if (velocity.x <= 0f) {
			transform.eulerAngles = new Vector3 (0f, 0f, 180f / Mathf.PI * Mathf.Atan2 (-velocity.y, -velocity.x));
		}
	}

	/// <summary>
	/// Slowdown the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	public override bool Slowdown (float time)
	{
		return _phase < BOMBER_PHASE.DEATH_START && base.Slowdown (time);
	}

	/// <summary>
	/// Saves the default values.
	/// </summary>
	private void SaveDefaultValues ()
	{
		// Speeds are cached only once, so repeated slowdowns halve from the original speed, not
		// from an already halved one.
		if (_animSpeed == null) {
			_animSpeed = new float[] { anim[animName[0]].speed, anim[animName[1]].speed };
		}
	}

	/// <summary>
	/// Sets the slowdown effect.
	/// </summary>
	override protected void SetSlowdownEffect ()
	{
		// Defaults must be saved before halving, or the halved speeds would be cached as normal.
		SaveDefaultValues ();
		base.SetSlowdownEffect ();
		anim[animName[0]].speed = _animSpeed[0] * 0.5f;
		anim[animName[1]].speed = _animSpeed[1] * 0.5f;
	}

	/// <summary>
	/// Poison the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	public override void Poison (float time)
	{
		if (_phase < BOMBER_PHASE.DEATH_START) {
			base.Poison (time);
		}
	}

	/// <summary>
	/// Sets the default effect.
	/// </summary>
	override protected void SetDefaultEffect ()
	{
		base.SetDefaultEffect ();
		if (_animSpeed != null) {
			anim[animName[0]].speed = _animSpeed[0];
			anim[animName[1]].speed = _animSpeed[1];
		}
	}

	/// <summary>
	/// Gets the coef.
	/// </summary>
	/// <returns>The coef.</returns>
	override protected float GetCoef ()
	{
		float coef = base.GetCoef ();
		// Overrides the base coefficient with exactly 0.5 while moving or dropping under slowdown.
		if (_slowdownTime > 0f && (_phase == BOMBER_PHASE.MOVE || _phase == BOMBER_PHASE.DESCENT)) {
			coef = 0.5f;
		}
		return coef;
	}

	/// <summary>
	/// Determines whether this instance can eat.
	/// </summary>
	/// <returns><c>true</c> if this instance can eat; otherwise, <c>false</c>.</returns>
	public override bool CanEat()
	{
		return false;
	}

	/// <summary>
	/// Starts the eat.
	/// </summary>
	public override void StartEat()
	{
		base.StartEat ();
		// Freezes whatever clip is playing.
		anim[animName[_currentAnim]].speed = 0f;
	}

	/// <summary>
	/// Applies the damage.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	public override void ApplyDamage (float value, bool burn)
	{
		// Dead, eating or end-of-game hits return before the slowdown state is sampled.
		if (_health <= 0f || _isEating || (GameLogic.isEnd && value < 10000f)) {
			return;
		}
		bool wasSlowdown = _health > 0f && !_isEating && _slowdownTime > 0f;
		base.ApplyDamage (value, burn);
		// The achievement counts only when the killing blow lands during slowdown.
		if (wasSlowdown && _health <= 0f) {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PILOT_SLOW);
		}
	}
}
