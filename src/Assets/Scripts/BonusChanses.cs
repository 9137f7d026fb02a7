/*
 * Holds one level's drop settings. aerobomb chooses between the two parachute prefabs, the other
 * eight weights choose the bonus type, and minTime, maxTime and the counts limit timing and
 * totals. It is built from a space-separated string, copied, or given every field. Normalize turns
 * the weights into probabilities. The indexer exposes them by bonus type, with aerobomb at -1.
 */
using System;
using System.Globalization;

[Serializable]
public class BonusChanses
{
	public BonusChanses() : this(0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f, 0, 0, 0, 0f, 0f)
	{
	}

	public BonusChanses(float aerobomb, float reload, float health, float froze, float slow, float coinSilver, float coinGold, float minTime, float maxTime, int totalCount, int coinSilverCount, int coinGoldCount, float poision, float earthquake)
	{
		this.aerobomb = aerobomb;
		this.reload = reload;
		this.health = health;
		this.froze = froze;
		this.slow = slow;
		this.coinSilver = coinSilver;
		this.coinGold = coinGold;
		this.minTime = minTime;
		this.maxTime = maxTime;
		this.totalCount = totalCount;
		this.coinSilverCount = coinSilverCount;
		this.coinGoldCount = coinGoldCount;
		this.poision = poision;
		this.earthquake = earthquake;
	}

	public BonusChanses(BonusChanses bonusChanses) : this(bonusChanses.aerobomb, bonusChanses.reload, bonusChanses.health, bonusChanses.froze, bonusChanses.slow, bonusChanses.coinSilver, bonusChanses.coinGold, bonusChanses.minTime, bonusChanses.maxTime, bonusChanses.totalCount, bonusChanses.coinSilverCount, bonusChanses.coinGoldCount, bonusChanses.poision, bonusChanses.earthquake)
	{
	}

	public BonusChanses(string data)
	{
		// Splitting on each '/' character keeps only the text before the first slash, then splits
		// on spaces, e.g. "0.3 0 1 1 // x" gives aerobomb 0.3, reload 0, health 1, froze 1 and 0
		// for every later field.
		string[] parameters = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		if (parameters.Length > 0)
		{
			// Fields are positional and default to 0 when absent; floats parse with the invariant
			// culture, so the decimal separator is '.'.
			this.aerobomb = float.Parse(parameters[0], CultureInfo.InvariantCulture);
		}
		else
		{
			this.aerobomb = 0f;
		}
		if (parameters.Length > 1)
		{
			this.reload = float.Parse(parameters[1], CultureInfo.InvariantCulture);
		}
		else
		{
			this.reload = 0f;
		}
		if (parameters.Length > 2)
		{
			this.health = float.Parse(parameters[2], CultureInfo.InvariantCulture);
		}
		else
		{
			this.health = 0f;
		}
		if (parameters.Length > 3)
		{
			this.froze = float.Parse(parameters[3], CultureInfo.InvariantCulture);
		}
		else
		{
			this.froze = 0f;
		}
		if (parameters.Length > 4)
		{
			this.slow = float.Parse(parameters[4], CultureInfo.InvariantCulture);
		}
		else
		{
			this.slow = 0f;
		}
		if (parameters.Length > 5)
		{
			this.coinSilver = float.Parse(parameters[5], CultureInfo.InvariantCulture);
		}
		else
		{
			this.coinSilver = 0f;
		}
		if (parameters.Length > 6)
		{
			this.coinGold = float.Parse(parameters[6], CultureInfo.InvariantCulture);
		}
		else
		{
			this.coinGold = 0f;
		}
		if (parameters.Length > 7)
		{
			this.minTime = float.Parse(parameters[7], CultureInfo.InvariantCulture);
		}
		else
		{
			this.minTime = 0f;
		}
		if (parameters.Length > 8)
		{
			this.maxTime = float.Parse(parameters[8], CultureInfo.InvariantCulture);
		}
		else
		{
			this.maxTime = 0f;
		}
		if (parameters.Length > 9)
		{
			// Counts must be whole numbers for int.Parse to accept them.
			this.totalCount = int.Parse(parameters[9]);
		}
		else
		{
			this.totalCount = 0;
		}
		if (parameters.Length > 10)
		{
			this.coinSilverCount = int.Parse(parameters[10]);
		}
		else
		{
			this.coinSilverCount = 0;
		}
		if (parameters.Length > 11)
		{
			this.coinGoldCount = int.Parse(parameters[11]);
		}
		else
		{
			this.coinGoldCount = 0;
		}
		if (parameters.Length > 12)
		{
			this.poision = float.Parse(parameters[12], CultureInfo.InvariantCulture);
		}
		else
		{
			this.poision = 0f;
		}
		if (parameters.Length > 13)
		{
			this.earthquake = float.Parse(parameters[13], CultureInfo.InvariantCulture);
			return;
		}
		this.earthquake = 0f;
	}

	public override string ToString()
	{
		// Fields are written in the order the string constructor reads them, separated by single
		// spaces.
		string data = string.Empty;
		data = data + this.aerobomb.ToString() + " ";
		data = data + this.reload.ToString() + " ";
		data = data + this.health.ToString() + " ";
		data = data + this.froze.ToString() + " ";
		data = data + this.slow.ToString() + " ";
		data = data + this.coinSilver.ToString() + " ";
		data = data + this.coinGold.ToString() + " ";
		data = data + this.minTime.ToString() + " ";
		data = data + this.maxTime.ToString() + " ";
		data = data + this.totalCount.ToString() + " ";
		data = data + this.coinSilverCount.ToString() + " ";
		data = data + this.coinGoldCount.ToString() + " ";
		data = data + this.poision.ToString() + " ";
		return data + this.earthquake.ToString();
	}

	/// <summary>
	/// aerobomb becomes its share of all nine weights, while the eight bonus weights are scaled to
	/// sum to 1 among themselves, e.g. aerobomb 1, health 1, froze 3 gives 0.2, 0.25 and 0.75.
	/// </summary>
	public void Normalize()
	{
		float sum = 0f;
		sum += this.reload;
		sum += this.health;
		sum += this.froze;
		sum += this.slow;
		sum += this.coinSilver;
		sum += this.coinGold;
		sum += this.poision;
		sum += this.earthquake;
		if (sum + this.aerobomb > 0f)
		{
			this.aerobomb /= sum + this.aerobomb;
		}
		else
		{
			this.aerobomb = 0f;
		}
		if (sum > 0f)
		{
			this.reload /= sum;
			this.health /= sum;
			this.froze /= sum;
			this.slow /= sum;
			this.coinSilver /= sum;
			this.coinGold /= sum;
			this.poision /= sum;
			this.earthquake /= sum;
			return;
		}
		// All-zero bonus weights stay zero rather than being divided by zero.
		this.reload = 0f;
		this.health = 0f;
		this.froze = 0f;
		this.slow = 0f;
		this.coinSilver = 0f;
		this.coinGold = 0f;
		this.poision = 0f;
		this.earthquake = 0f;
	}

	/// <summary>
	/// The sum of all nine weights; Bonuses skips a drop when it is 0.
	/// </summary>
	public float total
	{
		get
		{
			float sum = 0f;
			sum += this.reload;
			sum += this.health;
			sum += this.froze;
			sum += this.slow;
			sum += this.coinSilver;
			sum += this.coinGold;
			sum += this.poision;
			sum += this.earthquake;
			return sum + this.aerobomb;
		}
	}

	public float this[int index]
	{
		get
		{
			float result = 0f;
			// The shift by one makes indices 0 to 7 match the values GetBonusType casts to
			// BONUS_TYPE and puts aerobomb at -1; any other index reads 0 and writes nothing.
			switch (index + 1)
			{
			case 0:
				result = this.aerobomb;
				break;
			case 1:
				result = this.reload;
				break;
			case 2:
				result = this.health;
				break;
			case 3:
				result = this.froze;
				break;
			case 4:
				result = this.slow;
				break;
			case 5:
				result = this.coinSilver;
				break;
			case 6:
				result = this.coinGold;
				break;
			case 7:
				result = this.poision;
				break;
			case 8:
				result = this.earthquake;
				break;
			}
			return result;
		}
		set
		{
			switch (index + 1)
			{
			case 0:
				this.aerobomb = value;
				break;
			case 1:
				this.reload = value;
				break;
			case 2:
				this.health = value;
				break;
			case 3:
				this.froze = value;
				break;
			case 4:
				this.slow = value;
				break;
			case 5:
				this.coinSilver = value;
				break;
			case 6:
				this.coinGold = value;
				break;
			case 7:
				this.poision = value;
				break;
			case 8:
				this.earthquake = value;
				break;
			}
		}
	}

	public float aerobomb;

	public float reload;

	public float health;

	public float froze;

	public float slow;

	public float coinSilver;

	public float coinGold;

	/// <summary>
	/// Bounds in seconds on the random delay between drops.
	/// </summary>
	public float minTime;

	public float maxTime;

	/// <summary>
	/// Cap on drops per level; 0 or less means no cap.
	/// </summary>
	public int totalCount;

	/// <summary>
	/// Caps on silver and gold coin draws; 0 means no cap.
	/// </summary>
	public int coinSilverCount;

	public int coinGoldCount;

	public float poision;

	public float earthquake;
}
