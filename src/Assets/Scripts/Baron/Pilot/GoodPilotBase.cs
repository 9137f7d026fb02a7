/*
 * Moves a friendly pilot across the screen from a random side. A click makes it drop a bomb and
 * then fly away on a curved path. Motion is a phase switch driven by _time in LateUpdate, and the
 * current clip's position is stored while GameLogic is paused and restored afterwards.
 */
using UnityEngine;
using TorreNor;

public class GoodPilotBase : MonoBehaviour
{
	public Animation anim;
	protected float[] animLength;
	protected static readonly string[] _animName = new string[2] {
		"mov", "at"
	};
	protected string[] animName
	{
		get {
			return _animName;
		}
	}
	public BaseAmmo ammo;
	
	protected float _side;
	protected float _speed;
	protected float _health;
	protected float _healthMax;
	protected float _time;   
	
	protected GOOD_PILOT_PHASE _phase = GOOD_PILOT_PHASE.NO;    
	protected int _currentAnim = -1;
	protected float _currentAnimPos = -1f;

	protected float _curAnimTime;
	Vector3 _startEscapePosition = Vector3.zero;
	Vector3 _startEscapeVelocity = Vector3.zero;

	public virtual void Awake()
	{
		Init();
	}
	
	public virtual void Init()
	{
		animLength = new float[2];
		for(int i = 0; i < 2; i++) {
			if(anim[animName[i]]) {
				animLength[i] = anim[animName[i]].length;
			} else {
				animLength[i] = 0f;
			}
		}
		// _side is ±1; the pilot starts at column 12 on that side and moves toward the opposite
		// one.
		_side = Random.value <= 0.5f ? -1f : 1f;
	}
	
	public void Appearance(bool value)
	{
		if(value)
			_side = -1f;
		// Column 12 mirrored by _side, on the bottom of row 0; the x scale is flipped so the
		// sprite faces its travel direction.
		transform.position = new Vector3(_side * PathClass.XToCellCenterX(12f), PathClass.YToCellBottomY(0f), 0.05f);
		transform.localScale = Vector3.one * CONST.CHARACTER_SIZE_MULTIPLIER;
		Vector3 scale = transform.localScale;
		scale.x *= _side;
		transform.localScale = scale;
		StartMove();
		EnemyDepthSort.AddFly(transform);
	}
	
	public void OnDestroy()
	{
		EnemyDepthSort.RemoveFly(transform);
	}

	public void LateUpdate()
	{
		if(anim != null) {
			if(GameLogic.isPause) {
				// The first paused frame records the clip time and stops the animation, and the
				// first unpaused frame replays from it; -1 marks "nothing saved".
				if(_currentAnimPos < 0) {
					if(_currentAnim >= 0) {
						_currentAnimPos = anim[animName[_currentAnim]].time;
					} else {
						_currentAnimPos = 0;
					}
					anim.Stop();
				}
				return;
			} else {
				if(_currentAnimPos >= 0) {
					if(_currentAnim >= 0)
						PlayAnim(_currentAnim, _currentAnimPos);
					_currentAnimPos = -1f;
				}
			}
		}
		_time += Time.deltaTime;
		PhaseUpdate();
	}
	
	protected void PhaseUpdate()  
	{
		switch(_phase) {
		case GOOD_PILOT_PHASE.MOVE:
			// Moves against _side, and is destroyed once outside columns -2 to 13.
			transform.position -= _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * _side;
			if(transform.position.x < PathClass.XToCellCenterX(-2f) || transform.position.x > PathClass.XToCellCenterX(13f)) {
				Destroy(gameObject);
			}
			break;
		case GOOD_PILOT_PHASE.ATTACK:
			// Once the "at" clip has run its length, the pilot switches to escape.
			if(_time > animLength[1]) {
				StartEscape();
			}
			transform.position -= _speed * Time.deltaTime * CONST.CELL_SIZE.x * Vector3.right * _side;
			if(transform.position.x < PathClass.XToCellCenterX(-2f) || transform.position.x > PathClass.XToCellCenterX(13f)) {
				Destroy(gameObject);
			}
			break;
		case GOOD_PILOT_PHASE.ESCAPE:
			Vector3 prevPos = transform.position;
			// Ballistic path from the escape start using a reduced gravity term; it ends once the
			// pilot passes row -2's height.
			transform.position = _startEscapePosition + _startEscapeVelocity * _time - CONST.GRAVITY * 0.05f * _time * _time * CONST.CELL_SIZE.y;
			SetRotation(transform.position - prevPos);
			if(transform.position.y >= PathClass.YToCellCenterY(-2f)) {
				Destroy(gameObject);
			}
			break;
		}
	}
	
	void StartMove()
	{
		_phase = GOOD_PILOT_PHASE.MOVE;
		_time = 0f;
		PlayAnim(0, _time);
	}
	
	public void StartAttack()
	{
		BaseAmmo clone = Instantiate(ammo);
		// Spawns the bomb half a cell ahead of the pilot with zero throw velocity; the ammo prefab
		// must be a PilotAmmoBase or the cast fails.
		clone.transform.position = transform.position - CONST.CELL_SIZE.x * 0.5f * Vector3.right * _side;
		clone.transform.parent = transform.parent;
		clone.Throw(Vector3.zero);
		GameLogic.AddPoints(-75, "BOMB SHOT");
		((PilotAmmoBase)clone).isPilot = true;
		_time = 0f;
		PlayAnim(1, _time);
		_phase = GOOD_PILOT_PHASE.ATTACK;
	}
	
	protected void StartEscape()
	{
		_startEscapePosition = transform.position;
		// Escape velocity is 1.5 times the cruising speed, in the same direction as travel.
		_startEscapeVelocity = -1.5f * Vector3.right * _speed * CONST.CELL_SIZE.x * _side;
		_time = 0f;
		_phase = GOOD_PILOT_PHASE.ESCAPE;
		PlayAnim(0, _time);
	}

	public Box GetCollider()
	{
		return new Box(
			new Vector2(transform.position.x - 0.8f * CONST.CELL_RADIUS,
			            transform.position.y - 0.4f * CONST.CELL_RADIUS),
			new Vector2(transform.position.x + 0.8f * CONST.CELL_RADIUS,
			            transform.position.y + 0.8f * CONST.CELL_RADIUS)
			);
	}

	protected void SetRotation(Vector3 velocity)
	{
		// Tilts along the velocity, but only while it still points in the travel direction.
		if(velocity.x * _side > 0f) return;
		transform.eulerAngles = new Vector3(0f, 0f,  Mathf.Atan2(-velocity.y * _side, -velocity.x * _side) * Mathf.Rad2Deg);
	}
	
	protected float PlayAnim(int anim, float time)
	{
		return PlayAnim(anim, time, false);
	}
	
	protected virtual float PlayAnim(int anim, float time, bool blend)
	{
		float dif = 0f;
		// Returns the time left in the clip; a missing clip is logged and clears _currentAnim.
		if(animLength[anim] > 0f) {
			if(!blend) {
				this.anim.Play(animName[anim]);
				this.anim[animName[anim]].time = time;
			}
			_currentAnim = anim;
			dif = animLength[anim] - time;
		} else {
			Debug.LogError("NO ANIMATION: " + animName[anim]);
			this.anim.Stop();
			_currentAnim = -1;
		}
		return dif;
	}
}
