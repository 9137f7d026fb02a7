/*
 * Spawns and schedules a level's enemies, boss, helper pilots and frogs, and decides level
 * progress and the win or loss. StartLevel must run first: it clears child objects, resets timers,
 * creates the boss and hands wave times to GameLogic. On each unpaused frame, Update advances the
 * timers and UpdateDefault walks GameLogic.enemyAppearances by accumulated deltaTime. It then
 * repeats enemyLoopAppearances with a score penalty, or ends the game once the field is empty. The
 * live instance is kept in _this so that static entry points such as StartWave, KillCarrot,
 * ReachCarrot and StartWin can reach its state, and most of them need that instance to exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Enemies : MonoBehaviour
{
	public const float DEATH_DAMAGE = 10000f;

	public Frog frogPrefab;

	public FlyAmmo flyAmmoPrefab;

	/// <summary>
	/// Seconds elapsed since the level or the current wave began; it is compared against
	/// _appearanceTime to release the next appearance.
	/// </summary>
	private float _time;

	/// <summary>
	/// Countdown to the next friendly pilot; a spawn happens once it drops below zero.
	/// </summary>
	private float _timePilot;

	private float _timeBaron;

	private float _soundTime = 5f;

	private float _timeFrog;

	/// <summary>
	/// Stays true until the first friendly pilot or baron spawns, and is passed to its Appearance
	/// call.
	/// </summary>
	private bool _wasntFirstGoodPilot = true;

	/// <summary>
	/// Scheduled time of the next appearance: the running sum of the deltaTime of every entry
	/// already spawned.
	/// </summary>
	private float _appearanceTime;

	private int _currentAppearanceEnemy;

	private int _currentAppearanceLoopEnemy;

	/// <summary>
	/// Remaining carrot kills allowed, copied from GameLogic.carrotKillCount at level start;
	/// reaching zero forces a loss.
	/// </summary>
	private int _carrotKillCount;

	private bool _isGoodPilot;

	private bool _isGoodBaron;

	private bool _isFrog;

	private BaseEnemy _boss;

	private float levelTime;

	/// <summary>
	/// Single live instance used by the static methods; it is cleared in OnDestroy.
	/// </summary>
	private static Enemies _this;

	public AudioClip[] sounds;

	/// <summary>
	/// Delegates bound in Awake to Upgrade.AddCoins and Upgrade.GetCoins, and used only by
	/// StartWave.
	/// </summary>
	private Action<int> _ca;

	private Func<int> _cg;

	/// <summary>
	/// When set, UpdateDefault rewinds the main appearance list to its start instead of moving on
	/// to the loop list.
	/// </summary>
	private bool _wh;

	public Transform secretBoxes;

	/// <summary>
	/// Number of CARROT entries in the appearance list, counted only when carrot kills are limited.
	/// </summary>
	private int _carrotCount;

	public static bool gourmetEnd;

	private EnemyAppearance _currentEnemyAppearance;

	public Animation attack;

	/// <summary>
	/// Score multiplier copied into each new enemy; it resets to 1 per level and is halved as the
	/// lists run out.
	/// </summary>
	public static float pointsMul;

	public void Awake()
	{
		_this = this;
		_cg = Upgrade.GetCoins;
		_ca = Upgrade.AddCoins;
	}

	public void OnDestroy()
	{
		_this = null;
	}

	public static Transform GetTransform()
	{
		Transform result = null;
		if (_this != null)
		{
			result = _this.transform;
		}

		return result;
	}

	public void Update()
	{
		if (!GameLogic.isPause && !GameLogic.isEnd)
		{
			_time += Time.deltaTime;
			_timePilot -= Time.deltaTime;
			_timeBaron -= Time.deltaTime;
			_soundTime -= Time.deltaTime;
			_timeFrog -= Time.deltaTime;
			UpdateDefault();
		}
	}

	/// <summary>
	/// Casts _boss to DefaultBoss, so it relies on every boss type other than NONE and DYSON having
	/// created that kind of object.
	/// </summary>
	public static void ApplyDamageBoss(float value)
	{
		if (GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON)
		{
			((DefaultBoss)_this._boss).ApplyDamageBoss(value);
		}
	}

	public static void StartLevel()
	{
		if (_this != null)
		{
			pointsMul = 1f;
			foreach (Transform item in _this.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}

			_this._time = 0f;
			_this._timePilot = 0f;
			// Picks a random delay in [baronMinTime, baronMaxTime]; for example, min 10, max 30
			// and Random.value 0.5 give 20 seconds.
			_this._timeBaron = UnityEngine.Random.value * (GameLogic.goodPilotParameter.baronMaxTime - GameLogic.goodPilotParameter.baronMinTime) + GameLogic.goodPilotParameter.baronMinTime;
			_this._isGoodPilot = GameLogic.goodPilotParameter.pilotMaxTime > 0f;
			_this._isGoodBaron = GameLogic.goodPilotParameter.baronMaxTime > 0f;
			_this._wasntFirstGoodPilot = true;
			_this._timeFrog = UnityEngine.Random.value * (GameLogic.frogParameter.frogMaxTime - GameLogic.frogParameter.frogMinTime) + GameLogic.frogParameter.frogMinTime;
			_this._isFrog = GameLogic.frogParameter.frogCount > 0 && GameLogic.frogParameter.frogMaxTime > 0f;
			_this._soundTime = 0f;
			_this._appearanceTime = 0f;
			_this._currentAppearanceEnemy = 0;
			_this._currentAppearanceLoopEnemy = 0;
			_this._carrotKillCount = GameLogic.carrotKillCount;
			BOSS_TYPE bossType = GameLogic.bossType;
			// A DYSON level whose lists contain any carrot bomber is treated locally as SECRET, so
			// it gets the secret boxes; GameLogic.bossType itself is not changed.
			if (bossType == BOSS_TYPE.DYSON)
			{
				int i = 0;
				if (GameLogic.enemyAppearances != null)
				{
					i = 0;
					while (i < GameLogic.enemyAppearances.Length)
					{
						if (GameLogic.enemyAppearances[i].enemyType != ENEMY_TYPE.CARROT_BOMBER_GADGET && GameLogic.enemyAppearances[i].enemyType != ENEMY_TYPE.CARROT_BOMBER_COIN)
						{
							i++;
							continue;
						}

						bossType = BOSS_TYPE.SECRET;
						break;
					}
				}

				if (bossType == BOSS_TYPE.DYSON && GameLogic.enemyLoopAppearances != null)
				{
					i = 0;
					while (i < GameLogic.enemyLoopAppearances.Length)
					{
						if (GameLogic.enemyLoopAppearances[i].enemyType != ENEMY_TYPE.CARROT_BOMBER_GADGET && GameLogic.enemyLoopAppearances[i].enemyType != ENEMY_TYPE.CARROT_BOMBER_COIN)
						{
							i++;
							continue;
						}

						bossType = BOSS_TYPE.SECRET;
						break;
					}
				}
			}

			// The nested switch in the default branch handles boss types that have no case of
			// their own at the outer level.
			switch (bossType)
			{
				case BOSS_TYPE.NONE:
					_this._boss = null;
					break;
				case BOSS_TYPE.DEFAULT:
					_this._boss = UnityEngine.Object.Instantiate(Prefabs.bossPrefabs[1]);
					break;
				default:
					switch (bossType)
					{
						case BOSS_TYPE.DRACULA:
							_this._boss = UnityEngine.Object.Instantiate(Prefabs.bossPrefabs[5]);
							break;
						case BOSS_TYPE.SECRET:
							{
								Transform boxes = UnityEngine.Object.Instantiate(_this.secretBoxes);
								boxes.parent = _this.transform;
								boxes.localScale *= CONST.CHARACTER_SIZE_MULTIPLIER;
								boxes.position = new Vector3(PathClass.XToCellCenterX(10.75f), PathClass.YToCellBottomY(4f), 0.6f);
								break;
							}
						default:
							_this._boss = UnityEngine.Object.Instantiate(Prefabs.bossPrefabs[2]);
							break;
					}

					break;
				case BOSS_TYPE.ZOMBOPOLEON:
					_this._boss = UnityEngine.Object.Instantiate(Prefabs.bossPrefabs[3]);
					break;
				case BOSS_TYPE.DYSON:
					_this._boss = null;
					break;
				case BOSS_TYPE.KING:
					_this._boss = UnityEngine.Object.Instantiate(Prefabs.bossPrefabs[4]);
					break;
			}

			// Tests GameLogic.bossType rather than the local bossType, so a DYSON level turned
			// SECRET also skips parenting.
			if (GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON && GameLogic.bossType != BOSS_TYPE.SECRET)
			{
				_this._boss.transform.parent = _this.transform;
			}

			// levelTime becomes the sum of all deltaTimes, and each WAVE records the cumulative
			// time at that point; deltas 5, 3 (WAVE) and 4 give levelTime 12 and wave times [8,
			// 12].
			_this.levelTime = 0f;
			List<float> waveTimes = new List<float>();
			foreach (EnemyAppearance enemyAppearance in GameLogic.enemyAppearances)
			{
				_this.levelTime += enemyAppearance.deltaTime;
				if (enemyAppearance.enemyType == ENEMY_TYPE.WAVE)
				{
					waveTimes.Add(_this.levelTime);
				}
			}

			waveTimes.Add(_this.levelTime);
			GameLogic.InitWaves(waveTimes.ToArray());
			_this.enabled = true;
			_this._carrotCount = 0;
			if (GameLogic.carrotKillCount > 0)
			{
				foreach (EnemyAppearance enemyAppearance in GameLogic.enemyAppearances)
				{
					if (enemyAppearance.enemyType == ENEMY_TYPE.CARROT)
					{
						_this._carrotCount++;
					}
				}
			}

			gourmetEnd = false;
		}
	}

	private BaseEnemy NewEnemy(ENEMY_TYPE type, float speedScale)
	{
		return NewEnemy(type, notDescent: true, speedScale);
	}

	private BaseEnemy NewEnemy(ENEMY_TYPE type, bool notDescent, float speedScale)
	{
		// A WAVE entry spawns nothing: it plays the attack animation and sound 8, then returns
		// null, and callers skip null results.
		if (type == ENEMY_TYPE.WAVE)
		{
			attack.Play();
			_this.GetComponent<AudioSource>().clip = _this.sounds[8];
			_this.GetComponent<AudioSource>().Play();
			return null;
		}

		BaseEnemy baseEnemy;
		// Types 21 to 26 share one prefab and differ only by _id; type 23, for example, gets _id
		// 2.
		if ((int)type >= 21 && (int)type <= 26)
		{
			baseEnemy = UnityEngine.Object.Instantiate(Prefabs.enemyPrefabs[21]);
			((AeroEnemy)baseEnemy)._id = (int)type - 21;
		}
		else if (type == ENEMY_TYPE.CARROT_BOMBER_GADGET || type == ENEMY_TYPE.CARROT_BOMBER_COIN)
		{
			baseEnemy = UnityEngine.Object.Instantiate(Prefabs.enemyPrefabs[6]);
			(baseEnemy as CarrotBomber).boxType = (type == ENEMY_TYPE.CARROT_BOMBER_GADGET) ? CARROT_BOX_TYPE.GADGET : CARROT_BOX_TYPE.COIN;
		}
		else
		{
			baseEnemy = UnityEngine.Object.Instantiate(Prefabs.enemyPrefabs[(int)type]);
		}

		baseEnemy.transform.parent = transform;
		baseEnemy.pointsMul = pointsMul;
		baseEnemy.speedScale = speedScale;
		// DescentEnemy passes false here, so descending enemies do not trigger ViewEnemyMagic.
		if (notDescent)
		{
			GameLogic.ViewEnemyMagic();
		}

		return baseEnemy;
	}

	private int GetEnemyPoints(ENEMY_TYPE type)
	{
		switch (type)
		{
			case ENEMY_TYPE.INFANTRY:
				return 80;
			case ENEMY_TYPE.HEAVY_INFANTRY:
				return 80;
			case ENEMY_TYPE.KAMIKAZE:
				return 167;
			case ENEMY_TYPE.PILOT:
				// The pilot's value grows with the descent count; countPilot 2 gives 117 + 160 =
				// 277.
				return 117 + GameLogic.descentParameter.countPilot * 80;
			case ENEMY_TYPE.GRAVEDIGGER:
				return 210;
			case ENEMY_TYPE.RED_BARON:
				return 170 + GameLogic.descentParameter.countBaron * 80;
			case ENEMY_TYPE.INTELLIGENT:
				return 178;
			case ENEMY_TYPE.ELUSIVE:
				return 217;
			case ENEMY_TYPE.STURDY_FELLOW:
				return 268;
			case ENEMY_TYPE.PYROTECHNIST:
				return 318;
			case ENEMY_TYPE.SENIOR_GRAVEDIGGER:
				return 260;
			case ENEMY_TYPE.JACKSON:
				return 387;
			case ENEMY_TYPE.GORILLA:
				return 275;
			case ENEMY_TYPE.GORILLA_BIG:
				return 358;
			case ENEMY_TYPE.BOX_PEPPER:
				return CONST.PARASHUTE_BOX_POINTS[0];
			case ENEMY_TYPE.BOX_CUCUMBER:
				return CONST.PARASHUTE_BOX_POINTS[1];
			case ENEMY_TYPE.BOX_TOMATO:
				return CONST.PARASHUTE_BOX_POINTS[2];
			case ENEMY_TYPE.BOX_SUNFLOWER:
				return CONST.PARASHUTE_BOX_POINTS[3];
			case ENEMY_TYPE.BOX_PEAS:
				return CONST.PARASHUTE_BOX_POINTS[4];
			case ENEMY_TYPE.BOX_CORN:
				return CONST.PARASHUTE_BOX_POINTS[5];
			case ENEMY_TYPE.CARROT_BOMBER_COIN:
				return 400;
			case ENEMY_TYPE.CARROT_BOMBER_GADGET:
				return 400;
			default:
				return 0;
		}
	}

	public static void Untouchable()
	{
		if (_this != null)
		{
			_this.GetComponent<AudioSource>().clip = _this.sounds[7];
			_this.GetComponent<AudioSource>().Play();
		}
	}

	public static void StartWave()
	{
		_this._currentAppearanceEnemy = 0;
		_this._appearanceTime = (_this._time = 0f);
		// Reads the coin balance, adds one coin, and takes the difference before minus after, then
		// removes the coin again; only a change of exactly +1 (num == -1) leaves _wh false.
		int num = _this._cg();
		_this._ca(1);
		num -= _this._cg();
		_this._ca(-1);
		_this._wh = num != -1;
		gourmetEnd = false;
	}

	private void UpdateDefault()
	{
		if (_soundTime <= 0f && !GetComponent<AudioSource>().isPlaying)
		{
			// The ambient clip is replayed every 10 to 15 seconds, and Random.Range picks among
			// sounds 0 to 6, leaving 7 and 8 for the other cues.
			_soundTime = UnityEngine.Random.value * 5f + 10f;
			GetComponent<AudioSource>().clip = sounds[UnityEngine.Random.Range(0, 7)];
			int level = GameLogic.levelLocationNumber + 1;
			// These level numbers choose the clip without playing it.
			if (level != 13 && level != 29 && level != 34 && level != 42)
			{
				GetComponent<AudioSource>().Play();
			}
		}

		if (_currentAppearanceEnemy >= GameLogic.enemyAppearances.Length)
		{
			if (_wh)
			{
				_currentAppearanceEnemy = 0;
			}
			else
			{
				if (_boss == null && GameLogic.bossType == BOSS_TYPE.DYSON)
				{
					_boss = NewEnemy(ENEMY_TYPE.CARROT_BOMBER_COIN, 1f);
					_boss.Appearance();
				}

				if (_boss != null && !_boss.enabled)
				{
					_boss.enabled = true;
				}

				if (GameLogic.enemyLoopAppearances != null && GameLogic.enemyLoopAppearances.Length > 0)
				{
					// Several loop entries can be released in one frame when a long frame carries
					// _time past more than one scheduled time.
					while (!(_time < _appearanceTime))
					{
						EnemyAppearance enemyAppearance = GameLogic.enemyLoopAppearances[_currentAppearanceLoopEnemy++];
						if (_currentAppearanceLoopEnemy >= GameLogic.enemyLoopAppearances.Length)
						{
							_currentAppearanceLoopEnemy = 0;
							// Each full pass through the loop list halves the score multiplier
							// again.
							pointsMul *= 0.5f;
						}

						_appearanceTime += enemyAppearance.deltaTime;
						BaseEnemy baseEnemy = NewEnemy(enemyAppearance.enemyType, enemyAppearance.speedScale);
						if (baseEnemy != null)
						{
							if (GameLogic.bossType != BOSS_TYPE.DYSON)
							{
								// Looped enemies cost twice their value; an INFANTRY entry
								// subtracts 160 points.
								GameLogic.AddPoints(-GetEnemyPoints(enemyAppearance.enemyType) * 2, "LOOP PENALTY " + enemyAppearance.enemyType);
							}

							baseEnemy.Appearance();
						}

						if (enemyAppearance.enemyType == ENEMY_TYPE.PILOT || enemyAppearance.enemyType == ENEMY_TYPE.RED_BARON)
						{
							if (GameLogic.bossType != BOSS_TYPE.NONE)
							{
								Captain.AirHelp();
							}
						}
					}
				}
				else if (BaseEnemy.all.Count - PlateEnemy.all.Count <= 0 && GameLogic.bonusChanses.totalCount <= 0 && !gourmetEnd)
				{
					GameLogic.GameOver(GameLogic.boxPoints <= 0f || GameLogic.currentBoxPoints >= GameLogic.boxPoints);
					gourmetEnd = GameLogic.boxPoints > 0f;
				}
			}
		}
		else
		{
			// A bossHealth gate skips the wait once the boss falls below that fraction of its
			// health; with bossHealth 0.5 and a boss at 40 out of 100 (0.4), the next entry is
			// released at once.
			if (GameLogic.bossType != BOSS_TYPE.NONE && _currentEnemyAppearance != null && _currentEnemyAppearance.bossHealth > 0f && (_boss == null || _boss.health / _boss.healthMax < _currentEnemyAppearance.bossHealth))
			{
				_time = _appearanceTime;
			}

			if (_currentEnemyAppearance != null && _currentEnemyAppearance.waitForDeath)
			{
				int enemyCount = BaseEnemy.all.Count - PlateEnemy.all.Count;
				// When there is a boss, every other non-plate enemy must die first; without a
				// boss, one enemy may remain.
				int allowedCount = (GameLogic.bossType == BOSS_TYPE.NONE) ? 1 : 0;
				if (enemyCount <= allowedCount)
				{
					_time = _appearanceTime;
				}
				else
				{
					// Holding _time 0.1 seconds before the scheduled time stops the loop below
					// from releasing the next entry.
					_time = _appearanceTime - 0.1f;
				}
			}

			while (_time >= _appearanceTime && _currentAppearanceEnemy < GameLogic.enemyAppearances.Length)
			{
				// This tells the boss about a health gate the previous entry carried, before the
				// next entry replaces it.
				if (_currentEnemyAppearance != null && _currentEnemyAppearance.bossHealth > 0f && GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.DYSON)
				{
					((DefaultBoss)_this._boss).HaveProblem();
				}

				_currentEnemyAppearance = GameLogic.enemyAppearances[_currentAppearanceEnemy++];
				_appearanceTime += _currentEnemyAppearance.deltaTime;
				BaseEnemy baseEnemy = NewEnemy(_currentEnemyAppearance.enemyType, _currentEnemyAppearance.speedScale);
				if (baseEnemy != null)
				{
					baseEnemy.Appearance();
				}

				if (_currentEnemyAppearance.enemyType == ENEMY_TYPE.PILOT || _currentEnemyAppearance.enemyType == ENEMY_TYPE.RED_BARON)
				{
					if (GameLogic.bossType != BOSS_TYPE.NONE)
					{
						Captain.AirHelp();
					}
				}
			}

			// This runs only in the frame the list is exhausted, because later frames take the
			// branch above.
			if (_currentAppearanceEnemy >= GameLogic.enemyAppearances.Length)
			{
				pointsMul *= 0.5f;
			}
		}

		if (_isGoodPilot && _timePilot < 0f)
		{
			_timePilot = UnityEngine.Random.value * (GameLogic.goodPilotParameter.pilotMaxTime - GameLogic.goodPilotParameter.pilotMinTime) + GameLogic.goodPilotParameter.pilotMinTime;
			GoodPilotBase goodPilotBase = UnityEngine.Object.Instantiate(Prefabs.goodPilotBase[0]);
			goodPilotBase.transform.parent = transform;
			goodPilotBase.Appearance(_wasntFirstGoodPilot);
			_wasntFirstGoodPilot = false;
		}

		if (_isGoodBaron && _timeBaron < 0f)
		{
			_timeBaron = UnityEngine.Random.value * (GameLogic.goodPilotParameter.baronMaxTime - GameLogic.goodPilotParameter.baronMinTime) + GameLogic.goodPilotParameter.baronMinTime;
			GoodPilotBase goodPilotBase = UnityEngine.Object.Instantiate(Prefabs.goodPilotBase[1]);
			goodPilotBase.transform.parent = transform;
			goodPilotBase.Appearance(_wasntFirstGoodPilot);
			_wasntFirstGoodPilot = false;
		}

		if (_isFrog && _timeFrog < 0f)
		{
			_timeFrog = UnityEngine.Random.value * (GameLogic.frogParameter.frogMaxTime - GameLogic.frogParameter.frogMinTime) + GameLogic.frogParameter.frogMinTime;
			// The timer restarts even when the frog limit is reached, so the next attempt comes
			// after a fresh random delay.
			if (Frog.Count < GameLogic.frogParameter.frogCount)
			{
				Frog frog = UnityEngine.Object.Instantiate(frogPrefab);
				frog.transform.parent = transform;
				frog.Appearance();
			}
		}

		float progress;
		if (GameLogic.boxPoints > 0f)
		{
			progress = GameLogic.currentBoxPoints / GameLogic.boxPoints;
		}
		else if (GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.SECRET)
		{
			if (_boss != null)
			{
				// Progress here is the fraction of boss health lost; healthMax 100 and health 40
				// give 0.6, or 0.39 after the 0.65 scaling.
				progress = ((_boss.healthMax > 0f) ? ((_boss.healthMax - _boss.health) / _boss.healthMax) : 0f);
				if (CONST.MUST_BOSS_RETIRE(BOSS_TYPE.NONE, GameLogic.locationNumber, GameLogic.levelNumber))
				{
					progress *= 0.65f;
				}
			}
			else
			{
				progress = 0f;
			}
		}
		else if (GameLogic.bonusChanses.totalCount > 0)
		{
			// Progress counts collected bonuses against the remaining chances plus the live
			// AeroBase objects.
			progress = 1f * (float)Bonuses.count / (float)(GameLogic.bonusChanses.totalCount + AeroBase.all.Count);
		}
		else
		{
			progress = ((levelTime <= 0f) ? 0f : (_time / levelTime));
		}

		GameLogic.SetProgress(progress);
	}

	public static BaseEnemy DescentEnemy(ENEMY_TYPE type)
	{
		if (_this == null)
		{
			return null;
		}

		return _this.NewEnemy(type, notDescent: false, 1f);
	}

	public static void KillCarrot()
	{
		// The carrot total is always decreased, while the kill allowance only counts down when it
		// is limited.
		_this._carrotCount--;
		if (_this._carrotKillCount > 0)
		{
			_this._carrotKillCount--;
			GameLogic.SetCarrotKillCount(isMinus: true);
			if (_this._carrotKillCount <= 0)
			{
				GameLogic.ForceLose();
			}
			else if (_this._carrotCount <= 0)
			{
				StartWin();
				GameLogic.GameOver(win: true);
			}
		}
	}

	public static void ReachCarrot()
	{
		GameLogic.SetCarrotKillCount(isMinus: false);
		// Each carrot that gets through lowers the total, and the last one ends the level with a
		// win.
		if (--_this._carrotCount <= 0)
		{
			StartWin();
			GameLogic.GameOver(win: true);
		}
	}

	public static float bossHealthPercent
	{
		get
		{
			if (_this != null && _this._boss != null)
			{
				// Gives the boss's remaining health as a fraction of its maximum, or 0 without an
				// instance or a boss.
				return _this._boss.health / _this._boss.healthMax;
			}
			return 0f;
		}
	}

	public static void CheckBossWin()
	{
		// Wins either when a real boss is missing or dead, or when a carrot-limited level has no
		// carrots left.
		if ((GameLogic.bossType != BOSS_TYPE.NONE && GameLogic.bossType != BOSS_TYPE.SECRET && (_this._boss == null || _this._boss.health <= 0f)) || (GameLogic.carrotKillCount > 0 && _this._carrotCount <= 0))
		{
			GameLogic.GameOver(win: true);
		}
	}

	public static void StartWin()
	{
		foreach (BaseEnemy item in BaseEnemy.all)
		{
			item.StartRetire();
		}

		Debug.Log(GameLogic.bossType);
		if (GameLogic.bossType != BOSS_TYPE.DYSON)
		{
			// On non-DYSON levels, entries that never spawned are awarded at full value as an
			// early-end bonus.
			while (_this._currentAppearanceEnemy < GameLogic.enemyAppearances.Length)
			{
				_this._currentEnemyAppearance = GameLogic.enemyAppearances[_this._currentAppearanceEnemy++];
				GameLogic.AddPoints(_this.GetEnemyPoints(_this._currentEnemyAppearance.enemyType), "EARLY END " + _this._currentEnemyAppearance.enemyType);
			}
		}

		// Disabling the component stops Update, so no further spawning or progress updates happen.
		_this.enabled = false;
	}
}
