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

    private int d_num = -1;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		this.animLength = new float[4];
		int i = 0;
		while (i < 4) {
			if (this.anim[CarrotBomber._animName[i]] != null) {
				this.animLength[i] = this.anim[CarrotBomber._animName[i]].length;
			} else {
				this.animLength[i] = 0f;
			}
			i++;
		}
		this._descentCount = 1;
		int j = 0;
		while (j < this._descentCount) {
			int num;
			do {
				num = UnityEngine.Random.Range (0, 6);
			} while (this.descentPosition[num] || num <= 3);
			this.descentPosition[num] = true;
			j++;
		}
		this._healthMax = (this._health = 5f);
		this._speed = 1.75f;
	}

	/// <summary>
	/// The appearance - start show on scene.
	/// </summary>
	public override void Appearance ()
	{
		base.transform.position = new Vector3 (PathClass.XToCellCenterX (-1f), PathClass.YToCellBottomY (0f), 0.05f);
		base.transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		Vector3 localScale = base.transform.localScale;
		localScale.x *= -1f;
		base.transform.localScale = localScale;
		this.StartMove ();
		EnemyDepthSort.AddFly (base.transform);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		EnemyDepthSort.RemoveFly (base.transform);
	}

	/// <summary>
	/// Phases the update.
	/// </summary>
	override protected void PhaseUpdate ()
	{
		switch (this._phase) {
		case BOMBER_PHASE.MOVE:
			this.transform.position += this._speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * this.GetCoef ();
			if (this.transform.position.x > PathClass.XToCellCenterX (13f)) {
				UnityEngine.Object.Destroy (base.gameObject);
			}
            if(base.transform.position.x > PathClass.XToCellCenterX(d_num + 4.25f))
            {
                if(base.transform.position.x < PathClass.XToCellCenterX(d_num + 5.25f) && d_num < 5)
                {
                    if (this.descentPosition[d_num += 1])
                    {
                        this.StartDescent(d_num);
                    }
                }
            }
            if(!this.wasView)
            {
                if(base.transform.position.x < PathClass.XToCellCenterX(11))
                {
                    this.wasView = true;
                    GameLogic.ViewEnemy(this.GetType());
                }
            }
			break;
		case BOMBER_PHASE.DESCENT:
			if (this._time > this.animLength[1]) {
				if (this._descentCount <= 0) {
					this.StartEscape();
				} else {
					this.StartMove();
				}
			}
			break;
		case BOMBER_PHASE.DEATH_START:
		case BOMBER_PHASE.DEATH_LOOP:
		{
			if (this._phase == BOMBER_PHASE.DEATH_START && this._time > this.animLength[2]) {
				this._phase = BOMBER_PHASE.DEATH_LOOP;
				this.PlayAnim(3, 0f);
			}
			Vector3 position = base.transform.position;
			base.transform.position = this._startDeathPosition + this._startDeathVelocity * this._time + 0.125f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
			this.SetRotation(base.transform.position - position);
			if (base.transform.position.y <= PathClass.YToCellCenterY(9f)) {
				UnityEngine.Object.Destroy (base.gameObject);
			}
			Circle collider = new Circle(new Vector2(base.transform.position.x - 0.2f * CONST.CELL_RADIUS, base.transform.position.y), 0.4f * CONST.CELL_RADIUS);
			if (IsCollisionCircleEnemy(collider).isExist) {
				Boom.Show (base.transform.position, 1.3f * CONST.CELL_RADIUS, 5.1f, true, 0, true);
				CameraDebug.Shake ();
				UnityEngine.Object.Destroy (base.gameObject);
			}
			break;
		}
		case BOMBER_PHASE.ESCAPE:
		{
			Vector3 position2 = base.transform.position;
			base.transform.position = this._startEscapePosition + this._startEscapeVelocity * this._time - 0.05f * CONST.GRAVITY * this._time * this._time * CONST.CELL_SIZE.y;
			this.SetRotation(base.transform.position - position2);
			if (base.transform.position.y >= PathClass.YToCellCenterY(-2f)) {
				UnityEngine.Object.Destroy (base.gameObject);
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
		this._phase = BOMBER_PHASE.MOVE;
		this._time = 0f;
		this.PlayAnim (0);
	}

	/// <summary>
	/// Starts the descent.
	/// </summary>
	/// <param name="position">Position.</param>
	private void StartDescent(int position)
	{
		JumpEnemy jumpEnemy = (JumpEnemy)Enemies.DescentEnemy (ENEMY_TYPE.PILOT_GOOD);
		jumpEnemy.Appearance (true, position);
		((CarrotBox)jumpEnemy).boxType = this.boxType;
		this._time = 0f;
		this.PlayAnim (1, this._time);
		this._phase = BOMBER_PHASE.DESCENT;
		this._descentCount--;
	}

	/// <summary>
	/// Starts the escape.
	/// </summary>
	private void StartEscape()
	{
		this._startEscapePosition = base.transform.position;
		this._startEscapeVelocity = 1.5f * Vector3.right * this._speed * CONST.CELL_SIZE.x;
		this._time = 0f;
		this.PlayAnim (0, this._time);
		this._phase = BOMBER_PHASE.ESCAPE;
	}

	/// <summary>
	/// Starts the death.
	/// </summary>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	override protected void StartDeath (bool burn)
	{
		base.StartDeath (burn);
		this._startDeathPosition = base.transform.position;
		this._startDeathVelocity = -Vector3.right * this._speed * CONST.CELL_SIZE.x;
		this._time = 0f;
		this._phase = BOMBER_PHASE.DEATH_START;
		this.PlayAnim (2, this._time);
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
		if (this._phase < BOMBER_PHASE.DEATH_START) {
			return new Box (new Vector2 (base.transform.position.x - 0.6f * CONST.CELL_RADIUS, base.transform.position.y - 0.2f * CONST.CELL_RADIUS), new Vector2 (base.transform.position.x + 0.6f * CONST.CELL_RADIUS, base.transform.position.y + 0.9f * CONST.CELL_RADIUS));
		}
		return new Box (new Vector2 (base.transform.position.x - 0.6f * CONST.CELL_RADIUS, base.transform.position.y - 0.4f * CONST.CELL_RADIUS), new Vector2 (base.transform.position.x + 0.2f * CONST.CELL_RADIUS, base.transform.position.y + 0.7f * CONST.CELL_RADIUS));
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
		if (velocity.x <= 0f) {
			this.transform.eulerAngles = new Vector3 (0f, 0f, 180f / Mathf.PI * Mathf.Atan2 (-velocity.y, -velocity.x));
		}
	}

	/// <summary>
	/// Slowdown the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	public override bool Slowdown (float time)
	{
		return this._phase < BOMBER_PHASE.DEATH_START && base.Slowdown (time);
	}

	/// <summary>
	/// Saves the default values.
	/// </summary>
	private void SaveDefaultValues ()
	{
		if (this._animSpeed == null) {
			this._animSpeed = new float[] { this.anim[this.animName[0]].speed, this.anim[this.animName[1]].speed };
		}
	}

	/// <summary>
	/// Sets the slowdown effect.
	/// </summary>
	override protected void SetSlowdownEffect ()
	{
		this.SaveDefaultValues ();
		base.SetSlowdownEffect ();
		this.anim[this.animName[0]].speed = this._animSpeed[0] * 0.5f;
		this.anim[this.animName[1]].speed = this._animSpeed[1] * 0.5f;
	}

	/// <summary>
	/// Poison the specified time.
	/// </summary>
	/// <param name="time">Time.</param>
	public override void Poison (float time)
	{
		if (this._phase < BOMBER_PHASE.DEATH_START) {
			base.Poison (time);
		}
	}

	/// <summary>
	/// Sets the default effect.
	/// </summary>
	override protected void SetDefaultEffect ()
	{
		base.SetDefaultEffect ();
		if (this._animSpeed != null) {
			this.anim[this.animName[0]].speed = this._animSpeed[0];
			this.anim[this.animName[1]].speed = this._animSpeed[1];
		}
	}

	/// <summary>
	/// Gets the coef.
	/// </summary>
	/// <returns>The coef.</returns>
	override protected float GetCoef ()
	{
		float num = base.GetCoef ();
		if (this._slowdownTime > 0f && (this._phase == BOMBER_PHASE.MOVE || this._phase == BOMBER_PHASE.DESCENT)) {
			num = 0.5f;
		}
		return num;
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
		this.anim[this.animName[this._currentAnim]].speed = 0f;
	}

	/// <summary>
	/// Applies the damage.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	public override void ApplyDamage (float value, bool burn)
	{
		if (this._health <= 0f || this._isEating || (GameLogic.isEnd && value < 10000f)) {
			return;
		}
		bool flag = this._health > 0f && !this._isEating && this._slowdownTime > 0f;
		base.ApplyDamage (value, burn);
		if (flag && this._health <= 0f) {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PILOT_SLOW);
		}
	}
}
