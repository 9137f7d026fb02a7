using System;
using UnityEngine;

public class Bonuses : MonoBehaviour
{
	public void Awake()
	{
		Bonuses._this = this;
	}

	public void OnDestroy()
	{
		Bonuses._this = null;
	}

	public static void StartLevel()
	{
		if (Bonuses._this == null)
		{
			Debug.LogError("Bonuses NULL!");
			return;
		}
		foreach (object obj in Bonuses._this.transform)
		{
			Transform transform = (Transform)obj;
			UnityEngine.Object.Destroy(transform.gameObject);
		}
		Bonuses._this._aeroBonusTime = GameLogic.bonusChanses.maxTime;
		Bonuses.count = 0;
		Bonuses.goldCount = 0;
		Bonuses.silverCount = 0;
		Bonuses.canShake = false;
		Bonuses._this._reloatTime = 0f;
	}

	public void Update()
	{
		if (GameLogic.isPause || GameLogic.isEnd)
		{
			return;
		}
		if (this._aeroBonusTime > 0f && (GameLogic.bonusChanses.totalCount <= 0 || Bonuses.count < GameLogic.bonusChanses.totalCount))
		{
			this._aeroBonusTime -= Time.deltaTime;
			if (this._aeroBonusTime <= 0f)
			{
				BonusChanses chanses = Bonuses.GetChanses();
				if (chanses.total > 0f)
				{
					Parachute[] aeroPrafab = Prefabs.aeroPrafab;
					int prefabIndex = (UnityEngine.Random.value >= chanses.aerobomb) ? 1 : 0;
					Parachute parachute = UnityEngine.Object.Instantiate<Parachute>(aeroPrafab[prefabIndex]);
					parachute.transform.position = new Vector3(50f, 0f, 0f);
					parachute.transform.parent = base.transform;
					Bonuses.count++;
				}
				else
				{
					Debug.Log("no need bonus");
				}
				this._aeroBonusTime = chanses.minTime + (chanses.maxTime - chanses.minTime) * UnityEngine.Random.value;
			}
		}
		if (this._reloatTime > 0f)
		{
			this._reloatTime -= Time.deltaTime;
		}
	}

	private static BonusChanses GetChanses()
	{
		BonusChanses bonusChanses = new BonusChanses(GameLogic.bonusChanses);
		if (Fertilizer.GetCount() == 6)
		{
			bonusChanses[1] = 0f;
		}
		else if (Fertilizer.GetCount() <= 2)
		{
			bonusChanses[1] = bonusChanses[1] * CONST.FERTILIZER_EXTRA_MUL;
		}
		if (bonusChanses.coinSilverCount > 0 && Bonuses.silverCount >= bonusChanses.coinSilverCount)
		{
			bonusChanses[4] = 0f;
		}
		if (bonusChanses.coinGoldCount > 0 && Bonuses.goldCount >= bonusChanses.coinGoldCount)
		{
			bonusChanses[5] = 0f;
		}
		if (Bonuses.canShake)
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
		BonusChanses chanses = Bonuses.GetChanses();
		for (int i = 0; i < 8; i++)
		{
			sum += chanses[i];
			if (roll <= sum)
			{
				if (i == 4)
				{
					Bonuses.silverCount++;
				}
				else if (i == 5)
				{
					Bonuses.goldCount++;
				}
				return (BONUS_TYPE)i;
			}
		}
		Debug.Log("f#ck!");
		return BONUS_TYPE.COIN_SILVER;
	}

	public static void Reload()
	{
		Bonuses._this._reloatTime = 10f;
	}

	public static bool isReload
	{
		get
		{
			return Bonuses._this._reloatTime > 0f;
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
