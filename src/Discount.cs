/*
 * Manages up to two time-limited shop offers that grant plant upgrades, power-ups or coins. The
 * offers are stored in PlayerPrefs as one string, joined by '|', and each offer round-trips
 * through ToString and the string constructor. The static constructor loads that string and drops
 * spent or invalid offers. Add may roll a new offer after enough wins or after a loss outside the
 * cooldown. StartNext turns the stored durations of unstarted offers into real expiry times, and
 * Use grants an offer. Each change to the list is saved, and onChange fires when offers are
 * removed or added.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

#region Discount
/// <summary>
/// Each instance is one offer with a type, its slots and an expiry. Before the offer is started,
/// _expired holds a duration counted from tick zero; after that it holds an absolute UTC time.
/// </summary>
public class Discount
{

	#region Constructor

	/// <summary>
	/// Add builds offers with this constructor and object initializers. That leaves _started false,
	/// so the expiry counts as a duration until StartNext runs.
	/// </summary>
	public Discount ()
	{
	}

	/// <summary>
	/// Creates an offer that is already started, so expired must be an absolute UTC time.
	/// </summary>
	public Discount (TYPE type, Slot[] slots, DateTime expired)
	{
		this._type = type;
		this._slots = slots;
		this._expired = expired;

		_started = true;
	}

	/// <summary>
	/// Parses the format ToString writes, split on ';': the type, then one "SLOT_TYPE,DESCRIPTION"
	/// field per slot, then expiry ticks, the started flag and the fromWin flag.
	/// </summary>
	public Discount (string data)
	{
		string[] split = data.Split (';');
		_type = (TYPE)Enum.Parse (typeof(TYPE), split [0]);
		// The slot count comes from the type, not from the string: one for PARTIAL and COINS, two
		// for COMPLETE, GROUP and PACK. The table is indexed by the enum value, so it must follow
		// the order of TYPE.
		int count = new int[]{1, 2, 2, 2, 1} [(int)_type];
		_slots = new Slot[count];
		for (int i = 0; i < count; i++) {
			string[] temp = split [i + 1].Split (',');
			SLOT_TYPE type = (SLOT_TYPE)Enum.Parse (typeof(SLOT_TYPE), temp [0]);
			switch (type) {
			case SLOT_TYPE.PLANT_1 :
			case SLOT_TYPE.PLANT_2 :
				// A description is saved as an enum name, parsed with the enum that matches its
				// slot type, and kept only as its int index.
				_slots [i].description = (int)Enum.Parse (typeof(SLOT_PLANT_DESCRIPTION), temp [1]);
				break;
			case SLOT_TYPE.POWER_UP :
				_slots [i].description = (int)Enum.Parse (typeof(SLOT_POWER_UP_DESCRIPTION), temp [1]);
				break;
			case SLOT_TYPE.COINS :
				_slots [i].description = (int)Enum.Parse (typeof(SLOT_COINS_DESCRIPTION), temp [1]);
				break;
			}
			_slots [i].type = type;
		}
		// The fields after the slots are found by count; for example, a PACK string has its ticks
		// at index 3 and its started flag at index 4.
		_expired = new DateTime (long.Parse (split [count + 1]));
		_started = bool.Parse (split [count + 2]);
		// A string without the trailing fromWin field still loads, with fromWin false.
		_fromWin = (split.Length > count + 3) ? bool.Parse (split [count + 3]) : false;
	}

	/// <summary>
	/// Runs once before first use. After RemoveUnavailable, _list is an array, possibly empty,
	/// rather than null.
	/// </summary>
	static Discount ()
	{
		Load ();
		RemoveUnavailable ();
	}

	#endregion

	/// <summary>
	/// PARTIAL to COINS double as array indices, such as into the slot-count table; Add never
	/// creates NONE or ALL.
	/// </summary>
	public enum TYPE
	{
		NONE = -1,
		PARTIAL = 0,
		COMPLETE,
		GROUP,
		PACK,
		COINS,
		ALL
	}

	public enum SLOT_TYPE
	{
		NONE = -1,
		PLANT_1 = 0,
		PLANT_2,
		POWER_UP,
		COINS,
		ALL
	}

	public enum SLOT_PLANT_DESCRIPTION
	{
		SUNFLOWER = 0,
		TOMATO,
		PUMPKIN,
		PEAS,
		CUCUMBER,
		CORN,
		PEPPER,
		ALL
	}

	public enum SLOT_POWER_UP_DESCRIPTION
	{
		ANNIHILATION = 0,
		UNTOUCHABLE,
		FIRS_AID,
		ALL
	}

	public enum SLOT_COINS_DESCRIPTION
	{
		POUCH = 0,
		POT,
		CHEST,
		ALL
	}

	/// <summary>
	/// description is an index into whichever enum type selects: plant, power-up or coins.
	/// </summary>
	public struct Slot
	{
		public SLOT_TYPE type;
		public int description;
	}

	/// <summary>
	/// This static initializer runs before the static constructor body, so LocalizedTexts must be
	/// ready when Discount is first touched.
	/// </summary>
	public static string[] prices = new string[]{LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON),
		LocalizedTexts.GetValue (TEXT_ID.BUY_BUTTON)};

	/// <summary>
	/// Receives the current list after RemoveUnavailable removes offers or after Add appends one.
	/// </summary>
	public static event Action<Discount[]> onChange;

	#region DEFAULT

	#region VARIABLES

	private TYPE _type;
	public TYPE type {
		get {
			return _type;
		}
	}

	private Slot[] _slots;
	public Slot[] slots {
		get {
			return _slots;
		}
	}

	private DateTime _expired;
	public DateTime expired {
		get {
			return _expired;
		}
	}

	/// <summary>
	/// _fromWin records whether a win, rather than a loss, triggered Add.
	/// </summary>
	private bool _started;
	private bool _fromWin;

	/// <summary>
	/// Builds six string parameters. Only the key that matches the type carries slot names; the
	/// others are "0". For example, a GROUP of SUNFLOWER and PEAS gives group
	/// "SUNFLOWER_up2+PEAS_up2".
	/// </summary>
	public Dictionary<string, string> GetParameters (bool fromClick)
	{
		switch (_type) {
		case TYPE.PARTIAL :
			Dictionary<string, string> d1 = new Dictionary<string, string> ();
			// Joins two parts: whether the call came from a click, and whether the offer came from
			// a win.
			d1.Add ("reason and from", (!fromClick ? "Fist" : "ClickButton") + (!_fromWin ? "LifeEnd" : "LеvelComplete"));
			d1.Add ("part", ((SLOT_PLANT_DESCRIPTION)_slots [0].description).ToString () + "_up2");
			d1.Add ("coins", "0");
			d1.Add ("complete", "0");
			d1.Add ("special", "0");
			d1.Add ("group", "0");
			return d1;
		case TYPE.COMPLETE :
			Dictionary<string, string> dC = new Dictionary<string, string> ();
			dC.Add ("reason and from", (!fromClick ? "Fist" : "ClickButton") + (!_fromWin ? "LifeEnd" : "LеvelComplete"));
			dC.Add ("part", "0");
			dC.Add ("coins", "0");
			dC.Add ("complete", ((SLOT_PLANT_DESCRIPTION)_slots [0].description).ToString () + "_up1+"
				+ ((SLOT_PLANT_DESCRIPTION)_slots [1].description).ToString () + "_up2");
			dC.Add ("special", "0");
			dC.Add ("group", "0");
			return dC;
		case TYPE.GROUP :
			dC = new Dictionary<string, string> ();
			dC.Add ("reason and from", (!fromClick ? "Fist" : "ClickButton") + (!_fromWin ? "LifeEnd" : "LеvelComplete"));
			dC.Add ("part", "0");
			dC.Add ("coins", "0");
			dC.Add ("complete", "0");
			dC.Add ("special", "0");
			dC.Add ("group", ((SLOT_PLANT_DESCRIPTION)_slots [0].description).ToString () + "_up2+"
				+ ((SLOT_PLANT_DESCRIPTION)_slots [1].description).ToString () + "_up2");
			return dC;
		case TYPE.PACK :
			dC = new Dictionary<string, string> ();
			dC.Add ("reason and from", (!fromClick ? "Fist" : "ClickButton") + (!_fromWin ? "LifeEnd" : "LеvelComplete"));
			dC.Add ("part", "0");
			dC.Add ("coins", "0");
			dC.Add ("complete", "0");
			dC.Add ("special", ((SLOT_PLANT_DESCRIPTION)_slots [0].description).ToString () + "_up2+"
				+ ((SLOT_POWER_UP_DESCRIPTION)_slots [1].description).ToString ());
			dC.Add ("group", "0");
			return dC;
		case TYPE.COINS :
			dC = new Dictionary<string, string> ();
			dC.Add ("reason and from", (!fromClick ? "Fist" : "ClickButton") + (!_fromWin ? "LifeEnd" : "LеvelComplete"));
			dC.Add ("part", "0");
			dC.Add ("coins", ((SLOT_COINS_DESCRIPTION)_slots [0].description).ToString ());
			dC.Add ("complete", "0");
			dC.Add ("special", "0");
			dC.Add ("group", "0");
			return dC;
		}
		// NONE and ALL give an empty dictionary.
		return new Dictionary<string, string> ();
	}

	/// <summary>
	/// Returns the discount percentage. It sums the regular prices of the slots, then compares that
	/// sum with the fixed price of the offer type.
	/// </summary>
	public int value {
		get {
			float val = 0;
			foreach (var item in _slots) {
				switch (item.type) {
				case SLOT_TYPE.PLANT_1 :
					val += CONST.PRICE_PLANT [(int)SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [item.description]];
					break;
				case SLOT_TYPE.PLANT_2 :
					// Second-level plant prices sit 8 entries after the first-level ones in
					// CONST.PRICE_PLANT.
					val += CONST.PRICE_PLANT [8 + (int)SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [item.description]];
					break;
				case SLOT_TYPE.POWER_UP :
					// The power-up price is read at 4 - 2 * description (4, 2 or 0) and multiplied
					// by the quantity the pack grants.
					val += CONST.PRICE_SPEC [4 - 2 * item.description] * CONST.DISCOUNT_PACK_POWERUP_COUNT [item.description];
					break;
				case SLOT_TYPE.COINS :
					val += CONST.PRICE_COINS [item.description + 1];
					break;
				default:
					break;
				}
			}

			switch (type) {
			case TYPE.PARTIAL :
				// Worked example: if the slots sum to 20000, 100 * (1 - 5000 / 20000) = 75, so the
				// result is 75.
				return Mathf.CeilToInt (100 * (1f - 5000f / val));
			case TYPE.COMPLETE:
			case TYPE.PACK:
				return Mathf.CeilToInt (100 * (1f - 10000f / val));
			case TYPE.GROUP:
				return Mathf.CeilToInt (100 * (1f - 15000f / val));
			case TYPE.COINS:
				// The offer price depends on the coin slot: 5000 for POUCH, 20000 for POT and
				// 40000 for CHEST.
				return Mathf.CeilToInt (100 * (1f - new float[]{5000, 20000, 40000} [_slots [0].description] / val));
			default:
				return 0;
			}
		}
	}

	/// <summary>
	/// An offer stays valid until it expires, and only while its plants are still at the level it
	/// upgrades from. That level is 1 for PARTIAL, GROUP and PACK and 0 for COMPLETE; COINS checks
	/// only the expiry.
	/// </summary>
	private bool IsAvailable ()
	{
		if (_expired < DateTime.UtcNow) {
			return false;
		}
		switch (_type) {
		case TYPE.PARTIAL :
			if (Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description]) != 1) {
				return false;
			}
			break;
		case TYPE.COMPLETE:
			if (Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description]) != 0) {
				return false;
			}
			break;
		case TYPE.GROUP:
			if (Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description]) != 1) {
				return false;
			}
			if (Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [1].description]) != 1) {
				return false;
			}
			break;
		case TYPE.PACK:
			if (Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description]) != 1) {
				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// Grants the contents only if the expiry is non-zero and the offer is still listed. Either way
	/// the expiry is then zeroed, so a second call grants nothing, and RemoveUnavailable drops a
	/// started offer.
	/// </summary>
	public void Use ()
	{
		if (_expired.Ticks > 0 && Array.IndexOf (_list, this) >= 0) {
			switch (_type) {
			case TYPE.PARTIAL:
				// Every plant offer sets the upgrade straight to level 2, so COMPLETE jumps from 0
				// to 2 in one step.
				Upgrade.SetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description], 2);
				break;
			case TYPE.COMPLETE:
				Upgrade.SetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description], 2);
				break;
			case TYPE.GROUP:
				Upgrade.SetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description], 2);
				Upgrade.SetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [1].description], 2);
				break;
			case TYPE.PACK:
				Upgrade.SetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [_slots [0].description], 2);
				// Adds the same power-up quantity that value uses for the price.
				Upgrade.AddSpec (_slots [1].description, CONST.DISCOUNT_PACK_POWERUP_COUNT [_slots [1].description]);
				break;
			case TYPE.COINS:
				Upgrade.AddCoins (CONST.PRICE_COINS [_slots [0].description + 1]);
				break;
			default:
				break;
			}
		}
		_expired = new DateTime (0);
		RemoveUnavailable ();
	}

	/// <summary>
	/// An index at or past the end of the list is ignored.
	/// </summary>
	public static void Use (int index)
	{
		if (_list != null && _list.Length > index) {
			_list [index].Use ();
		}
	}

	/// <summary>
	/// Maps a SLOT_PLANT_DESCRIPTION index (0 to 6) to its UPGRADE_ENTITY, so its order must follow
	/// that enum.
	/// </summary>
	private static readonly UPGRADE_ENTITY[] SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY = new UPGRADE_ENTITY[]{UPGRADE_ENTITY.SUNFLOWER,
		UPGRADE_ENTITY.TOMATO,
		UPGRADE_ENTITY.PUMPKIN,
		UPGRADE_ENTITY.PEAS,
		UPGRADE_ENTITY.CUCUMBER,
		UPGRADE_ENTITY.CORN,
		UPGRADE_ENTITY.PEPPER,
	};

	#endregion

	/// <summary>
	/// Inverse of the string constructor; for example,
	/// "GROUP;PLANT_2,TOMATO;PLANT_2,CORN;&lt;ticks&gt;;False;True". Returns null for an offer
	/// without slots.
	/// </summary>
	public override string ToString ()
	{
		if (_slots == null) {
			return null;
		}
		StringBuilder builder = new StringBuilder ();
		builder.Append (_type.ToString ());
		for (int i = 0; i < _slots.Length; i++) {
			builder.Append (";");
			builder.Append (_slots [i].type.ToString ());
			builder.Append (",");
			switch (_slots [i].type) {
			case SLOT_TYPE.PLANT_1 :
			case SLOT_TYPE.PLANT_2 :
				builder.Append (((SLOT_PLANT_DESCRIPTION)_slots [i].description).ToString ());
				break;
			case SLOT_TYPE.POWER_UP :
				builder.Append (((SLOT_POWER_UP_DESCRIPTION)_slots [i].description).ToString ());
				break;
			case SLOT_TYPE.COINS :
				builder.Append (((SLOT_COINS_DESCRIPTION)_slots [i].description).ToString ());
				break;
			}
		}
		builder.Append (";");
		builder.Append (_expired.Ticks.ToString ());
		builder.Append (";");
		builder.Append (_started.ToString ());
		builder.Append (";");
		builder.Append (_fromWin.ToString ());

		return builder.ToString ();
	}

	#endregion

	#region STATIC

	private static readonly string KEY = "Discount";
	public static bool isNew = false;

	/// <summary>
	/// Counts wins since the last win-triggered offer and persists the count across sessions.
	/// </summary>
	private static int _winCount {
		get {
			return PlayerPrefs.GetInt ("DiscountWinCount", 0);
		}
		set {
			PlayerPrefs.SetInt ("DiscountWinCount", value);
		}
	}

	/// <summary>
	/// Earliest time a loss may create an offer. When no value is stored, the first read saves and
	/// returns the current time, so the first loss is not blocked.
	/// </summary>
	private static DateTime _loseTime {
		get {
			DateTime loseTime;
			if (PlayerPrefs.HasKey ("DiscountLoseTime")) {
				loseTime = new DateTime (long.Parse (PlayerPrefs.GetString ("DiscountLoseTime", "0")));
			} else {
				loseTime = _loseTime = DateTime.UtcNow;
			}
			return loseTime;
		}
		set {
			PlayerPrefs.SetString ("DiscountLoseTime", value.Ticks.ToString ());
		}
	}

	private static Discount[] _list;

	public static Discount[] list {
		get {
			return _list;
		}
	}

	/// <summary>
	/// A missing or empty saved string leaves _list null; otherwise each '|' segment becomes one
	/// offer.
	/// </summary>
	private static void Load ()
	{
		string data = PlayerPrefs.GetString (KEY, null);
		if (string.IsNullOrEmpty (data)) {
			_list = null;
		} else {
			string[] split = data.Split ('|');
			_list = new Discount[split.Length];
			for (int i = 0; i < _list.Length; i++) {
				_list [i] = new Discount (split [i]);
			}
		}
	}

	/// <summary>
	/// An empty list deletes the key instead of storing an empty string.
	/// </summary>
	private static void Save ()
	{
		if (_list == null || _list.Length <= 0) {
			PlayerPrefs.DeleteKey (KEY);
		} else {
			string data = string.Empty;
			for (int i = 0; i < _list.Length; i++) {
				if (i > 0) {
					data += "|";
				}
				data += _list [i].ToString ();
			}
			PlayerPrefs.SetString (KEY, data);
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Starts every waiting offer by adding its stored duration to the current UTC time; a 1.5-hour
	/// duration becomes now plus 1.5 hours. isNew then marks that a fresh offer is running.
	/// </summary>
	public static void StartNext ()
	{
		foreach (var item in _list) {
			if (!item._started) {
				item._expired = DateTime.UtcNow + (item._expired - new DateTime (0));
				item._started = true;
				isNew = true;
			}
		}
		Save ();
	}

	/// <summary>
	/// Keeps unstarted offers whatever their expiry, and keeps started ones only if IsAvailable
	/// passes. It always saves, but raises onChange only when something was removed.
	/// </summary>
	public static void RemoveUnavailable ()
	{
		bool changed = false;
		List<Discount> newList = new List<Discount> ();
		if (_list != null) {
			foreach (var item in _list) {
				if (!item._started || item.IsAvailable ()) {
					newList.Add (item);
				} else {
					changed = true;
				}
			}
		}
		_list = newList.ToArray ();
		if (_list == null || _list.Length == 0) {
			isNew = false;
		}
		Save ();

		if (changed && onChange != null) {
			onChange (_list);
		}
	}

	/// <summary>
	/// Returns false when nothing was tried: two offers already exist, the coins shop is off, the
	/// win counter is below threshold, or the loss cooldown is active. Otherwise returns true, even
	/// if no offer gets built.
	/// </summary>
	public static bool Add (bool win, int locationNumber)
	{
		RemoveUnavailable ();
		if ((_list != null && _list.Length >= 2) || !APvDZ_Platform.isShopCoins) {
			return false;
		}

		if (win) {
			// Only every 14th win gets past this point: the counter is saved on each call and
			// reset on the 14th.
			if (++_winCount < 14) {
				return false;
			}
			_winCount = 0;
		} else {

			if (_loseTime > DateTime.UtcNow) {
				return false;
			}
			// After a qualifying loss, further losses are ignored for 24 hours.
			_loseTime = DateTime.UtcNow.AddHours (24);
		}

		// aAvailable marks plants at level 1 and cAvailable marks plants at level 0, each limited
		// by location. Location 0 allows plants 0-2, location 1 allows plants 3-5, location 2
		// allows none, and location 3 or higher allows all seven.
		bool[] aAvailable = new bool[7] {
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [0]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 0 < 3 || locationNumber > 2 || locationNumber == 1 && 0 > 2 && 0 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [1]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 1 < 3 || locationNumber > 2 || locationNumber == 1 && 1 > 2 && 1 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [2]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 2 < 3 || locationNumber > 2 || locationNumber == 1 && 2 > 2 && 2 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [3]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 3 < 3 || locationNumber > 2 || locationNumber == 1 && 3 > 2 && 3 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [4]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 4 < 3 || locationNumber > 2 || locationNumber == 1 && 4 > 2 && 4 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [5]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 5 < 3 || locationNumber > 2 || locationNumber == 1 && 5 > 2 && 5 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [6]) == 1 && (locationNumber <= 1 && locationNumber == 0 && 6 < 3 || locationNumber > 2 || locationNumber == 1 && 6 > 2 && 6 < 6)
		};

		bool[] cAvailable = new bool[7] {
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [0]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 0 < 3 || locationNumber > 2 || locationNumber == 1 && 0 > 2 && 0 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [1]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 1 < 3 || locationNumber > 2 || locationNumber == 1 && 1 > 2 && 1 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [2]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 2 < 3 || locationNumber > 2 || locationNumber == 1 && 2 > 2 && 2 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [3]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 3 < 3 || locationNumber > 2 || locationNumber == 1 && 3 > 2 && 3 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [4]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 4 < 3 || locationNumber > 2 || locationNumber == 1 && 4 > 2 && 4 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [5]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 5 < 3 || locationNumber > 2 || locationNumber == 1 && 5 > 2 && 5 < 6),
			Upgrade.GetValue (SLOT_PLANT_DESCRIPTION_to_UPGRADE_ENTITY [6]) == 0 && (locationNumber <= 1 && locationNumber == 0 && 6 < 3 || locationNumber > 2 || locationNumber == 1 && 6 > 2 && 6 < 6)
		};
		if (_list != null) {
			foreach (var item in _list) {
				for (int i = 0; i < item._slots.Length; i++) {
					if (item._slots [i].type == SLOT_TYPE.PLANT_1 || item._slots [i].type == SLOT_TYPE.PLANT_2) {
						// A plant already used in an existing offer is excluded from both arrays,
						// so two offers never share a plant.
						cAvailable [item._slots [i].description] = aAvailable [item._slots [i].description] = false;
					}
				}
			}
		}
		// A power-up counts as available when Upgrade.GetSpec returns zero or more.
		bool[] pAvailable = new bool[]{Upgrade.GetSpec (0) >= 0,
			Upgrade.GetSpec (1) >= 0,
			Upgrade.GetSpec (2) >= 0,
		};
		int aCount = 0, cCount = 0;
		for (int i = 0; i < 7; i++) {
			if (aAvailable [i]) {
				aCount++;
			}
			if (cAvailable [i]) {
				cCount++;
			}
		}

		int pCount = 0;
		for (int i = 0; i < 3; i++) {
			if (pAvailable [i]) {
				pCount++;
			}
		}
		List<TYPE> availableTypes = new List<TYPE> ();
		// COINS is always a candidate; the plant-based types need enough eligible plants, and
		// GROUP needs at least two.
		availableTypes.Add (TYPE.COINS);
		if (aCount > 0) {
			availableTypes.Add (TYPE.PARTIAL);
			if (pCount > 0) {
				availableTypes.Add (TYPE.PACK);
			}
		}
		if (cCount > 0) {
			availableTypes.Add (TYPE.COMPLETE);
		}
		if (aCount > 1) {
			availableTypes.Add (TYPE.GROUP);
		}

		// This keeps at most one COINS offer, because the type is dropped while one exists.
		foreach (Discount item in _list) {
			if (item.type == TYPE.COINS && availableTypes.Remove (item.type)) {
				Debug.Log ("Remove " + item.type + " bacause exists.");
			}
		}

		Discount newDiscount = null;
		if (availableTypes != null && availableTypes.Count > 0) {
			// Each remaining candidate type has an equal chance.
			switch (availableTypes [UnityEngine.Random.Range (0, availableTypes.Count)]) {
			case TYPE.PARTIAL:
				// _type stays at its default value, PARTIAL. Durations round to half hours; for
				// example, Random.Range(1, 2) = 1.3 doubles to 2.6, rounds to 3 and halves to 1.5
				// hours.
				newDiscount = new Discount () {
					_slots = new Slot[] {
						new Slot () {
							type = SLOT_TYPE.PLANT_2,
							description = GetRandomIndexes (aAvailable, 1) [0]
						}
					},
					_expired = new DateTime (0).AddHours (Mathf.Round (UnityEngine.Random.Range (1f, 2f) * 2) * 0.5f)
				};
				break;
			case TYPE.COMPLETE:
				int[] indexes = GetRandomIndexes (cAvailable, 1);
				newDiscount = new Discount () {
					_type = TYPE.COMPLETE,
					_slots = new Slot[] {
						new Slot () {
							// This slot keeps the default slot type PLANT_1, and the next slot is
							// PLANT_2 of the same plant, so value prices both levels.
							description = indexes [0]
						},
						new Slot () {
							type = SLOT_TYPE.PLANT_2,
							description = indexes [0]
						}
					},
					_expired = new DateTime (0).AddHours (Mathf.Round (UnityEngine.Random.Range (3f, 5f) * 2) * 0.5f)
				};
				break;
			case TYPE.GROUP:
				// The two plants are distinct, because GetRandomIndexes draws each index from one
				// shuffle.
				int[] index = GetRandomIndexes (aAvailable, 2);
				newDiscount = new Discount () {
					_type = TYPE.GROUP,
					_slots = new Slot[] {
						new Slot () {
							type = SLOT_TYPE.PLANT_2,
							description = index [0]
						},
						new Slot () {
							type = SLOT_TYPE.PLANT_2,
							description = index [1]
						}
					},
					_expired = new DateTime (0).AddHours (Mathf.Round (UnityEngine.Random.Range (6f, 9f) * 2) * 0.5f)
				};
				break;
			case TYPE.PACK:
				newDiscount = new Discount () {
					_type = TYPE.PACK,
					_slots = new Slot[] {
						new Slot () {
							// PACK pairs an eligible plant with a power-up drawn from pAvailable.
							type = SLOT_TYPE.PLANT_2,
							description = GetRandomIndexes (aAvailable, 1) [0]
						},
						new Slot () {
							type = SLOT_TYPE.POWER_UP,
							description = GetRandomIndexes (pAvailable, 1) [0]
						},
					},
					_expired = new DateTime (0).AddHours (Mathf.Round (UnityEngine.Random.Range (3f, 5f) * 2) * 0.5f)
				};
				break;
			case TYPE.COINS:
				newDiscount = new Discount () {
					_type = TYPE.COINS,
					_slots = new Slot[] {
						new Slot () {
							// Picks a random coin size up to the location: location 0 always gives
							// POUCH, location 1 gives POUCH or POT, and location 2 or higher can
							// give any of the three.
							type = SLOT_TYPE.COINS,
							description = ShuffleIndexes (Mathf.Min (1 + locationNumber, 3)) [0]
						}
					},
					_expired = new DateTime (0).AddHours (Mathf.Round (UnityEngine.Random.Range (5f, 8f) * 2) * 0.5f)
				};
				break;
			default:
				break;
			}
		}

		if (newDiscount != null) {
			// The new offer stays unstarted, so its expiry remains a duration until StartNext.
			newDiscount._fromWin = win;
			if (_list == null) {
				_list = new Discount[]{ newDiscount };
			} else {
				List<Discount> newList = new List<Discount> (_list);
				newList.Add (newDiscount);
				_list = newList.ToArray ();
			}
			Save ();
			if (onChange != null) {
				onChange (_list);
			}
		}
		return true;
	}

	/// <summary>
	/// Returns count distinct true indices in random order, filled from the end. Slots left
	/// unfilled stay -1. For example, {false, true, true} with count 2 and shuffle [2, 0, 1] gives
	/// [1, 2].
	/// </summary>
	public static int[] GetRandomIndexes (bool[] array, int count)
	{
		int[] res = new int[count];
		for (int i = 0; i < count; i++) {
			res [i] = -1;
		}
		int[] shuffle = ShuffleIndexes (array.Length);
		for (int i = 0; count >= 1 && i < array.Length; i++) {
			int index = shuffle [i];
			if (array [index]) {
				res [--count] = index;
			}
		}
		return res;
	}

	/// <summary>
	/// Fisher-Yates shuffle of 0 to count-1, seeded from the low 16 bits of the local clock ticks.
	/// </summary>
	public static int[] ShuffleIndexes (int count)
	{
		int[] res = new int[count];
		for (int i = 0; i < count; i++) {
			res [i] = i;
		}
		System.Random random = new System.Random ((int)DateTime.Now.Ticks & 0xffff);
		while (count > 1) {
			count--;
			int index = random.Next (count + 1);
			int temp = res [index];
			res [index] = res [count];
			res [count] = temp;
		}
		return res;
	}

	#endregion

}
#endregion
