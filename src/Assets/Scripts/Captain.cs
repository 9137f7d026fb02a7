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
		// Each of the six clips gets a length; a clip missing from the animation gets length zero.
		base.Init ();
		animLength = new float[animName.Length];
		int i = 0;
		while (i < 6) {
			if (anim[animName[i]] != null) {
				animLength[i] = anim[animName[i]].length;
			} else {
				animLength[i] = 0f;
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
		PlayAnim (0);
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public override void OnDestroy ()
	{
		// Clear the static handle only if it still points here, since a later Captain's Awake may
		// already have replaced it.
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
		// Health measured in whole tenths: 35 of 100 gives 0.35 / 0.1, which floors to 3.
		int stepsBefore = Mathf.FloorToInt (_health / healthMax / step);
		base.ApplyDamage (value, false);
		// No reaction once dead, or at game end unless the hit is at least 10000.
		if (_health <= 0f || (GameLogic.isEnd && value < 10000f)) {
			return;
		}
		int stepsAfter = Mathf.FloorToInt (_health / healthMax / step);
		// The hit animation plays only when health crosses a tenth boundary and no timed animation
		// is running.
		if (stepsBefore != stepsAfter && _time <= 0f) {
			_audio.GetComponent<AudioSource> ().clip = sounds [2];
			_audio.GetComponent<AudioSource> ().Play ();
			_time = PlayAnim (1);
		}
		// Only one damage stage advances per call, even if one hit passes several thresholds.
		if (_dmg < _percent.Length && _health / _healthMax < _percent [_dmg]) {
			_dmg++;
			if (smr == null) {
				return;
			}
			// Damage stages shift UVs on a copy of the shared mesh. Offsets add up, moving the
			// atlas origin (0,0) to (0.5,0), then (0,0.5), then (0.5,0.5).
			Mesh mesh = Instantiate (smr.sharedMesh);
			Vector2[] uv = mesh.uv;
			for (int i = 0; i < uv.Length; i++) {
				switch (_dmg) {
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
			smr.sharedMesh = mesh;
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
		// Does nothing when no Captain exists or another timed animation is running.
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
		// The death clip is used when the boss must die here; otherwise the retire clip.
		if (CONST.MUST_BOSS_DIE (BOSS_TYPE.DEFAULT, GameLogic.locationNumber, GameLogic.levelNumber)) {
			_time = PlayAnim (4);
		} else {
			_time = PlayAnim (5);
		}
	}

	/// <summary>
	/// Phases the update.
	/// </summary>
	override protected void PhaseUpdate ()
	{
		base.PhaseUpdate ();
		// After death, the game ends only once the death or retire clip has run out.
		if (_health <= 0f) {
			_time -= Time.deltaTime;
			if (_time <= 0f) {
				GameLogic.GameOver (true);
			}
		} else if (_time > 0f) {
			_time -= Time.deltaTime;
			if (_time <= 0f) {
				PlayAnim (0);
			}
		} else {
			_timeIdle += Time.deltaTime;
			// With nothing playing, an idle variant and sound play every 15 seconds.
			if (_timeIdle >= 15f) {
				_time = PlayAnim (3);
				_timeIdle = 0f;
				_audio.GetComponent<AudioSource> ().clip = sounds [1];
				_audio.GetComponent<AudioSource> ().Play ();
			}
		}
	}


	private static Captain _this = null;

}
