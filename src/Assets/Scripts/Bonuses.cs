/*
 * Times the parachute drops and picks bonus types through a single instance stored in _this, which
 * StartLevel, Reload and isReload depend on. StartLevel clears earlier drops and resets the
 * counters. Update counts down a random delay and spawns a prefab chosen by the aerobomb chance.
 * GetBonusType samples from a copy of the level's chances, adjusted for fertilizer count, coin
 * caps and canShake.
 */
using System;
using UnityEngine;

public class Bonuses : MonoBehaviour
{
	public void Awake()
	{
		_this = this;
	}

	public void OnDestroy()
	{
		_this = null;
	}

	public static void StartLevel()
	{
		if (_this == null)
		{
			Debug.LogError("Bonuses NULL!");
			return;
		}
		foreach (Transform child in _this.transform)
		{
			Destroy(child.gameObject);
		}
		// The first drop waits the full maxTime.
		_this._aeroBonusTime = GameLogic.bonusChanses.maxTime;
		count = 0;
		goldCount = 0;
		silverCount = 0;
		canShake = false;
		_this._reloatTime = 0f;
	}

	public void Update()
	{
		if (GameLogic.isPause || GameLogic.isEnd)
		{
			return;
		}
		if (_aeroBonusTime > 0f && (GameLogic.bonusChanses.totalCount <= 0 || count < GameLogic.bonusChanses.totalCount))
		{
			_aeroBonusTime -= Time.deltaTime;
			if (_aeroBonusTime <= 0f)
			{
				BonusChanses chanses = GetChanses();
				if (chanses.total > 0f)
				{
					// A roll below the aerobomb share picks prefab 0, e.g. 0.2 picks it about one
					// time in five.
					int prefabIndex = (UnityEngine.Random.value >= chanses.aerobomb) ? 1 : 0;
					Parachute parachute = Instantiate(Prefabs.aeroPrafab[prefabIndex]);
					parachute.transform.position = new Vector3(50f, 0f, 0f);
					parachute.transform.parent = transform;
					count++;
				}
				else
				{
					Debug.Log("no need bonus");
				}
				// The delay is redrawn even when nothing spawned.
				_aeroBonusTime = chanses.minTime + (chanses.maxTime - chanses.minTime) * UnityEngine.Random.value;
			}
		}
		if (_reloatTime > 0f)
		{
			_reloatTime -= Time.deltaTime;
		}
	}

	private static BonusChanses GetChanses()
	{
		// A copy keeps the level's weights unchanged.
		BonusChanses bonusChanses = new BonusChanses(GameLogic.bonusChanses);
		// The health weight is removed at 6 fertilizers and multiplied at 2 or fewer.
		if (Fertilizer.GetCount() == 6)
		{
			bonusChanses[1] = 0f;
		}
		else if (Fertilizer.GetCount() <= 2)
		{
			bonusChanses[1] = bonusChanses[1] * CONST.FERTILIZER_EXTRA_MUL;
		}
		if (bonusChanses.coinSilverCount > 0 && silverCount >= bonusChanses.coinSilverCount)
		{
			bonusChanses[4] = 0f;
		}
		if (bonusChanses.coinGoldCount > 0 && goldCount >= bonusChanses.coinGoldCount)
		{
			bonusChanses[5] = 0f;
		}
		if (canShake)
		{
			bonusChanses[7] = 0f;
		}
		bonusChanses.Normalize();
		return bonusChanses;
	}

	public static BONUS_TYPE GetBonusType()
	{
		float roll = UnityEngine.Random.value;
		float sum = 0f;
		BonusChanses chanses = GetChanses();
		// A cumulative pick: with health 0.25 and froze 0.75 a roll of 0.4 passes index 1 at 0.25
		// and stops at index 2.
		for (int i = 0; i < 8; i++)
		{
			sum += chanses[i];
			if (roll <= sum)
			{
				if (i == 4)
				{
					silverCount++;
				}
				else if (i == 5)
				{
					goldCount++;
				}
				return (BONUS_TYPE)i;
			}
		}
		// Reached when the roll exceeds the summed weights, for example when all eight are 0.
		Debug.Log("f#ck!");
		return BONUS_TYPE.COIN_SILVER;
	}

	public static void Reload()
	{
		_this._reloatTime = 10f;
	}

	public static bool isReload
	{
		get
		{
			return _this._reloatTime > 0f;
		}
	}

	private static Bonuses _this;

	public static int count;

	public static int goldCount;

	public static int silverCount;

	public static bool canShake;

	private float _aeroBonusTime;

	private float _reloatTime;
}
