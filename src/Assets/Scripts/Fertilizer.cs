using System.Collections.Generic;
using UnityEngine;

// The two fertilizers beside the plants; all[0] is the upper one (endNodes[0]), all[1] the lower.
// When the last one dies the level is lost.
public class Fertilizer : MonoBehaviour
{
	public const int MAX_HEALTH = 3;

	public static List<Fertilizer> all = new List<Fertilizer>();

	private static int _deathCount;

	private int _health = MAX_HEALTH;

	public void Awake()
	{
		all.Add(this);
	}

	public void OnDestroy()
	{
		all.Remove(this);
	}

	public int GetHealth()
	{
		return _health;
	}

	public static void Init()
	{
		// The previous level's pair is destroyed only at the end of this frame.
		while (all.Count > 2)
		{
			all.RemoveAt(0);
		}
		foreach (Fertilizer fertilizer in all)
		{
			fertilizer._health = MAX_HEALTH;
		}
		_deathCount = 0;
	}

	public static bool CanAttack(int index)
	{
		return index >= 0 && index < all.Count && all[index]._health > 0;
	}

	public static void MakeDamage(int index)
	{
		if (!CanAttack(index) || --all[index]._health > 0)
		{
			return;
		}
		_deathCount++;
		if (GetCount() <= 0)
		{
			GameLogic.GameOver(false);
		}
	}

	public static int GetCount()
	{
		int count = 0;
		foreach (Fertilizer fertilizer in all)
		{
			count += fertilizer._health;
		}
		return count;
	}

	// First aid works while the garden lives, at full health too: level 16's first-aid hint asks for it then.
	public static bool CanRestore()
	{
		return GetCount() > 0;
	}

	// Heals the weakest fertilizer (a dead one comes back); returns the health restored.
	public static int RestoreHealth()
	{
		Fertilizer weakest = null;
		foreach (Fertilizer fertilizer in all)
		{
			if (weakest == null || fertilizer._health < weakest._health)
			{
				weakest = fertilizer;
			}
		}
		return (weakest == null) ? 0 : weakest.Restore();
	}

	public static int RestoreAllHealth()
	{
		int count = 0;
		foreach (Fertilizer fertilizer in all)
		{
			count += fertilizer.Restore();
		}
		return count;
	}

	public static int GetDeathFertilizerCount()
	{
		return _deathCount;
	}

	private int Restore()
	{
		int count = MAX_HEALTH - _health;
		_health = MAX_HEALTH;
		return count;
	}
}
