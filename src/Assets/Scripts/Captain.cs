using TorreNor;
using UnityEngine;

/// <summary>
/// The captain.
/// </summary>
public class Captain : DefaultBoss
{
	/// <summary>
	/// The step.
	/// </summary>
	private const float step = 0.1f;

	/// <summary>
	/// The sounds.
	/// </summary>
	public AudioClip[] sounds;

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
	static readonly protected string[] _animName = new string[] { "idle", "idle4", "idle2", "idle3", "death", "retire" };

	/// <summary>
	/// The damage.
	/// </summary>
	private int _dmg;

	/// <summary>
	/// The percent.
	/// </summary>
	private float[] _percent = new float[] {0.75f, 0.5f, 0.25f};

	/// <summary>
	/// The time.
	/// </summary>
	private float _time;

	/// <summary>
	/// The time idle.
	/// </summary>
	private float _timeIdle;

	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init ()
	{
		base.Init ();
		this.animLength = new float[this.animName.Length];
		int i = 0;
		while (i < 6) {
			if (this.anim[this.animName[i]] != null) {
				this.animLength[i] = this.anim[this.animName[i]].length;
			} else {
				this.animLength[i] = 0f;
			}
			i++;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake ()
	{
		base.Awake ();
		_this = this;
		this.PlayAnim (0);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		if (_this == this) {
			_this = null;
		}
		base.OnDestroy ();
	}

	/// <summary>
	/// Applies the damage.
	/// </summary>
	/// <param name="value">Value.</param>
	/// <param name="burn">If set to <c>true</c> burn.</param>
	public override void ApplyDamage (float value, bool burn)
	{
		int num = Mathf.FloorToInt (this._health / this.healthMax / step);
		base.ApplyDamage (value, false);
		if (this._health <= 0f || (GameLogic.isEnd && value < 10000f)) {
			return;
		}
		int num2 = Mathf.FloorToInt (this._health / this.healthMax / step);
		if (num != num2 && this._time <= 0f) {
			this._audio.GetComponent<AudioSource> ().clip = this.sounds [2];
			this._audio.GetComponent<AudioSource> ().Play ();
			this._time = this.PlayAnim (1);
		}
		if (this._dmg < this._percent.Length && this._health / this._healthMax < this._percent [this._dmg]) {
			this._dmg++;
			if (this.smr == null) {
				return;
			}
			Mesh mesh = UnityEngine.Object.Instantiate<Mesh> (this.smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int i = 0; i < uv.Length; i++) {
				switch (this._dmg) {
				case 1:
					uv [i] += Vector2.right * 0.5f;
					break;
				case 2:
					uv [i] += new Vector2 (-0.5f, 0.5f);
					break;
				case 3:
					uv [i] += Vector2.right * 0.5f;
					break;
				}
			}
			mesh.uv = uv;
			this.smr.sharedMesh = mesh;
		}
	}

	/// <summary>
	/// Changes the state.
	/// </summary>
	override protected void ChangeState ()
	{
	}

	public static void AirHelp()
	{
		if (_this != null && _this._time <= 0f) {
			_this._time = _this.PlayAnim(2);
			_this._audio.GetComponent<AudioSource>().clip = _this.sounds[0];
			_this._audio.GetComponent<AudioSource>().Play();
		}
	}

	/// <summary>
	/// Death action.
	/// </summary>
	override protected void Death ()
	{
		CameraDebug.Shake ();
		if (CONST.MUST_BOSS_DIE (BOSS_TYPE.DEFAULT, GameLogic.locationNumber, GameLogic.levelNumber)) {
			this._time = this.PlayAnim (4);
		} else {
			this._time = this.PlayAnim (5);
		}
	}

	/// <summary>
	/// Phases the update.
	/// </summary>
	override protected void PhaseUpdate ()
	{
		base.PhaseUpdate ();
		if (this._health <= 0f) {
			this._time -= Time.deltaTime;
			if (this._time <= 0f) {
				GameLogic.GameOver (true);
			}
		} else if (this._time > 0f) {
			this._time -= Time.deltaTime;
			if (this._time <= 0f) {
				this.PlayAnim (0);
			}
		} else {
			this._timeIdle += Time.deltaTime;
			if (this._timeIdle >= 15f) {
				this._time = this.PlayAnim (3);
				this._timeIdle = 0f;
				this._audio.GetComponent<AudioSource> ().clip = this.sounds [1];
				this._audio.GetComponent<AudioSource> ().Play ();
			}
		}
	}


	private static Captain _this = null;

}
