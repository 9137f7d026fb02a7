/*
 * Keeps the player's saved progress in PlayerPrefs: spec counts, coins, medals, the life refill
 * time, eight upgrade levels, purchase flags, unlocked locations and a gadget string. The static
 * constructor loads all of it and checks it against a stored MD5 hash. Mutators call SaveValues,
 * which rewrites every value plus a fresh hash of the _TH string, and the current hash format
 * appends uid and the platform prefix. Coins and medals are kept XOR-masked in memory with their
 * own hashes and drop to 0 if those stop matching.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Upgrade {
    private static MD5 _md5Hash;
    private static string _uid = null;
    /// <summary>
    /// Cached device id. It first tries the Build SERIAL field and then the secure android_id
    /// setting, swallowing any exception. If both fail, it stays null or empty and both lookups run
    /// again on the next access.
    /// </summary>
    public static string uid {
        get {
            if (string.IsNullOrEmpty(_uid)) {
                try { _uid = new AndroidJavaObject("android.os.Build").GetStatic<string>("SERIAL"); } catch {}
            }
            if (string.IsNullOrEmpty(_uid)) {
                try {
                    var currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                        .GetStatic<AndroidJavaObject>("currentActivity");
                    var contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
                    _uid = new AndroidJavaClass("android.provider.Settings$Secure").CallStatic<string>("getString", contentResolver, "android_id");
                } catch {}
            }
            return _uid;
        }
    }

    public static UPGRADE_ENTITY tempUpgrade = UPGRADE_ENTITY.ALL;
    private static int[] _values = null;
    private static string GADGET_KEY = "gadget";
    private static DateTime _maxLifesTime;
    /// <summary>
    /// Order matters here: _md5Hash must exist before the coins and medals setters hash values, and
    /// _specCount and _values must be filled before _TH reads them.
    /// </summary>
    static Upgrade() {
        Debug.Log("constructor Upgrade");
        _md5Hash = MD5.Create();
        _specCount = new int[3];
        for (int i = 0; i < 3; ++i) {
            _specCount[i] = PlayerPrefs.GetInt("spec_" + i, -1);
        }
        _coins = PlayerPrefs.GetInt("coins", 0);
        // A missing medals key means a first run, and that path saves the defaults together with
        // their hash.
        bool medalSave = !PlayerPrefs.HasKey("medals");
        _medals = PlayerPrefs.GetInt("medals", 2);
        long ticks;
        if (long.TryParse(PlayerPrefs.GetString("maxLifesTime", "0"), out ticks)) {
            _maxLifesTime = new DateTime(ticks);
        } else {
            _maxLifesTime = DateTime.UtcNow;
        }
        _values = new int[8];
        for (int i = 0; i < 8; ++i) {
            UPGRADE_ENTITY entities = (UPGRADE_ENTITY)i;
            _values[i] = PlayerPrefs.GetInt("upgrade_" + entities, -1);
        }
        _addDamage = PlayerPrefs.GetInt("add_damage", 0) > 0;
        _doubleCoins = PlayerPrefs.GetInt("double_coins", 0) > 0;
        _wasUnlocked = PlayerPrefs.GetInt("was_unlocked", 0) > 0;
        for (int i = 0; i < 10; ++i)
            if (i < 3) {
                _unlockedLocation[i] = PlayerPrefs.GetInt("location_unlocked_" + i, 0) > 0;
            }

        string _th = _TH();
        if (medalSave) {
            SaveValues();
        } else if (GetMd5Hash(_th) != PlayerPrefs.GetString("hash", "XXXXX") &&
                   GetMd5Hash(_th) !=
                   GetMd5Hash("-1*-1*-1*0-2*0*-1*-1*-1*-1*-1*-1*-1*-1*False*0000000000*") &&
                   GetMd5Hash(_th, true) != PlayerPrefs.GetString("hash", "XXXXX")) {
            // Reset runs only when the stored hash matches none of three things: the current
            // state, the hash of a fixed literal state string, or the old-style hash. When only
            // the current-format hash differs, the next branch saves again so the hash is
            // rewritten in the current format.
            Reset();
                   } else if (GetMd5Hash(_th) != PlayerPrefs.GetString("hash", "XXXXX")) {
            SaveValues();
                   }
    }

    /// <summary>
    /// Returns 32 lowercase hex digits. With old set on GooglePlay, only the platform prefix is
    /// appended; otherwise uid and the prefix are appended. On other platforms old has no effect.
    /// </summary>
    public static string GetMd5Hash(string input, bool old = false) {
        string res = string.Empty;
        if (APvDZ_Platform.current == APvDZ_Platform.Market.GooglePlay && old) {
            input += APvDZ_Platform.prefix;
        } else {
            input = input + uid + APvDZ_Platform.prefix;
        }
        byte[] data = _md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        for (int i = 0; i < data.Length; ++i) {
            res += data[i].ToString("x2");
        }
        return res;
    }

    public static bool VerifyMd5Hash(string input, string hash) {
        string hashOfInput = GetMd5Hash(input);

        // The comparison ignores case, so a stored hash in upper case still matches.
        var comparer = StringComparer.OrdinalIgnoreCase;

        return comparer.Compare(hashOfInput, hash) == 0;
    }

    /// <summary>
    /// Reading _coins or _medals here goes through their getters. On a hash mismatch, those getters
    /// reset the value to 0 and save before this method continues.
    /// </summary>
    private static void SaveValues() {
        for (int i = 0; i < 3; ++i) {
            PlayerPrefs.SetInt("spec_" + i, _specCount[i]);
        }
        PlayerPrefs.SetInt("coins", _coins);
        PlayerPrefs.SetInt("medals", _medals);
        PlayerPrefs.SetString("maxLifesTime", _maxLifesTime.Ticks.ToString());
        for (int i = 0; i < 8; ++i) {
            UPGRADE_ENTITY entities = (UPGRADE_ENTITY)i;
            PlayerPrefs.SetInt("upgrade_" + entities, _values[i]);
        }
        PlayerPrefs.SetInt("add_damage", _addDamage ? 1 : 0);
        PlayerPrefs.SetInt("double_coins", _doubleCoins ? 1 : 0);
        PlayerPrefs.SetInt("was_unlocked", _wasUnlocked ? 1 : 0);
        // Only location indices 0 to 2 are written.
        for (int i = 0; i < 10; ++i)
            if (i < 3) {
                PlayerPrefs.SetInt("location_unlocked_" + i, _unlockedLocation[i] ? 1 : 0);
            }
        PlayerPrefs.SetString("hash", GetMd5Hash(_TH()));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds the string that gets hashed. It holds three spec counts, then coins-medals, the tick
    /// count and eight upgrade values, each followed by '*'. Then come the add-damage flag as True
    /// or False with '*', and ten digits (three location flags, six zeros, the double-coins flag)
    /// ending in '*'. Fresh specs, 0 coins and 2 medals give a string that begins "-1*-1*-1*0-2*".
    /// _wasUnlocked is saved but is not part of this string.
    /// </summary>
    private static string _TH() {
        string _th = string.Empty;
        for (int i = 0; i < 3; ++i) {
            _th += _specCount[i] + "*";
        }
        _th += _coins + "-" + _medals + "*";
        _th += _maxLifesTime.Ticks + "*";
        for (int i = 0; i < 8; ++i) {
            _th += _values[i] + "*";
        }
        _th += _addDamage + "*";
        for (int i = 0; i < 10; ++i) {
            if (i < 3) {
                _th += _unlockedLocation[i] ? 1 : 0;
            } else if (i == 9) {
                _th += _doubleCoins ? 1 : 0;
            } else {
                _th += "0";
            }
        }
        _th += "*";
        return _th;
    }

    /// <summary>
    /// Restores defaults: specs and upgrades -1, 0 coins, 2 medals, lives full, and all flags and
    /// locations cleared, then saves.
    /// </summary>
    public static void Reset() {
        for (int i = 0; i < 3; ++i) {
            _specCount[i] = -1;
        }
        _coins = 0;
        _medals = 2;
        _maxLifesTime = DateTime.UtcNow;
        for (int i = 0; i < 8; ++i) {
            _values[i] = -1;
        }
        _addDamage = false;
        _doubleCoins = false;
        _unlockedLocation = new bool[3];
		_wasUnlocked = false;
        SaveValues();
    }

    public static int GetValue(UPGRADE_ENTITY index) {
        // Returns level 2 for the tempUpgrade entity, or whenever GameLogic.locationNumber is
        // negative. Otherwise returns the stored level, which is -1 when never set.
        if (index == tempUpgrade || GameLogic.locationNumber < 0) return 2;
        return _values[(int)index];
    }

    public static void SetValue(UPGRADE_ENTITY index, int value) {
        _values[(int) index] = value;

        int trick = 0;
        // Counts entities 0 to 6 at level 2 or more through GetValue, so tempUpgrade counts too.
        // For example, three such entities report 50.
        for (int i = 0; i < 7; ++i) {
            if (GetValue((UPGRADE_ENTITY)i) >= 2) ++trick;
        }
        APvDZ_Progress.UnlockAchievement(ACHIEVEMENT.POLKAN, 100.0f * trick / 6);

        SaveValues();
    }

    /// <summary>
    /// Stored as eight characters, a dash and the hash of those characters. An entry with the wrong
    /// shape or a bad hash is replaced by eight '0' characters, which are saved and returned.
    /// </summary>
    private static string _gadget {
        get {
            string taken = new string('0',8);
            string[] array = PlayerPrefs.GetString(GADGET_KEY, string.Empty).Split('-');
            if (array.Length == 2 && array[0].Length == 8 && VerifyMd5Hash(array[0], array[1])) {
                taken = array[0];
            } else {
                PlayerPrefs.SetString(GADGET_KEY, taken + "-" + GetMd5Hash(taken));
                PlayerPrefs.Save();
            }
            return taken;
        }
        set {
            PlayerPrefs.SetString(GADGET_KEY, value + "-" + GetMd5Hash(value));
            PlayerPrefs.Save();
        }
    }

    public static bool AllGadgetTaken() {
        // True only with '1' in the first seven places and '0' in the eighth.
        return _gadget == new string('1', 7)+"0";
    }
    public static int CountGadgetTaken() {
        int count = 0;
        string gadget = _gadget;
        for (int i = 0; i < 7; ++i) {
            if (gadget[i] == '1') ++count;
        }
        return count;
    }
    public static int CountGadgetNotTaken() {
        int count = 0;
        string gadget = _gadget;
        for (int i = 0; i < 7; ++i) {
            if (gadget[i] == '0') ++count;
        }
        return count;
    }
    public static bool IsGadget(UPGRADE_ENTITY type) {
        // Indexes the string by the entity's numeric value, which must be below 8.
        return _gadget[(int) type] == '1';
    }
    public static void TakeGadget(UPGRADE_ENTITY type) {
        // Replaces the entity's character with '1' and saves through the setter.
        _gadget = _gadget.Remove((int)type, 1).Insert((int)type, "1");
    }

    /// <summary>
    /// _maxLifesTime is the moment all lives are full again, and each missing life adds
    /// ADD_LIFE_MINUTES_COUNT minutes to it.
    /// </summary>
    public static DateTime maxLifesTime { get { return _maxLifesTime; } }
    public static float GL() {
        // Minutes left until lives are full; the result is negative once that moment has passed.
        return (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
    }

    public static int GetLifes() {
        float diffMinutes = (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
        // Missing lives are the minutes left divided by the interval, rounded up and clamped to 0
        // through MAX_LIFE_COUNT. With a 30-minute interval and 45 minutes left, ceil(1.5) gives 2
        // missing lives.
        return CONST.MAX_LIFE_COUNT
               - Mathf.Clamp(Mathf.CeilToInt(diffMinutes/ CONST.ADD_LIFE_MINUTES_COUNT), 0, CONST.MAX_LIFE_COUNT);
    }
    public static int GetNextSeconds() {
        float diffMinutes = (float)_maxLifesTime.Subtract(DateTime.UtcNow).TotalMinutes;
        // Past a full set of missing lives, returns the seconds until only MAX_LIFE_COUNT - 1
        // intervals remain. Otherwise returns the seconds until the next interval boundary.
        // Neither result goes below 0.
        if (diffMinutes > CONST.MAX_LIFE_COUNT * CONST.ADD_LIFE_MINUTES_COUNT) {
            return Mathf.Max(
                Mathf.FloorToInt((diffMinutes - (CONST.MAX_LIFE_COUNT - 1) *
                                  CONST.ADD_LIFE_MINUTES_COUNT) * 60), 0);
        } else {
            return Mathf.Max(
                Mathf.FloorToInt((diffMinutes % CONST.ADD_LIFE_MINUTES_COUNT) * 60), 0);
        }

    }
    public static void SetMaxLifes() {
        _maxLifesTime = DateTime.UtcNow;
        SaveValues();
        ApplicationStatistics.RestoreLifes("Coins");
    }
    public static void SpendLife() {
        // If lives are already full, the wait starts from now; otherwise one more interval is
        // appended.
        if (DateTime.UtcNow.CompareTo(_maxLifesTime) > 0) {
            _maxLifesTime = DateTime.UtcNow.AddMinutes(CONST.ADD_LIFE_MINUTES_COUNT);
        } else {
            _maxLifesTime = _maxLifesTime.AddMinutes(CONST.ADD_LIFE_MINUTES_COUNT);
        }
        SaveValues();
    }
    public static void UnSpendLife(int count = 1, bool fromVideo = false) {
        if (DateTime.UtcNow.CompareTo(_maxLifesTime) > 0) {
            _maxLifesTime = DateTime.UtcNow;
        } else {
            // Moves the refill time back by count intervals, but never to before now.
            _maxLifesTime = _maxLifesTime.AddMinutes(-(double)CONST.ADD_LIFE_MINUTES_COUNT*count);
            if (_maxLifesTime < DateTime.UtcNow) _maxLifesTime = DateTime.UtcNow;
        }
        SaveValues();
        if (fromVideo) ApplicationStatistics.RestoreLifes("Video");
    }

    private static int __coins;
    private static string __coinsHash;
    private static int _coins {
        get {
            // The field holds value ^ 149521, and the hash is taken of the decimal value. A
            // mismatch sets coins to 0, saves and notifies onChangeCoins.
            int coins = __coins ^ 149521;
            if (VerifyMd5Hash(coins.ToString(), __coinsHash)) {
                return coins;
            } else {
                _coins = 0;
                __coinsHash = GetMd5Hash("0");
                SaveValues();
                if (onChangeCoins != null) onChangeCoins(0);
                return 0;
            }
        }
        set {
            // Only a changed value updates the masked field and the hash and fires onChangeCoins.
            if (value != (__coins ^ 149521)) {
                __coins = value ^ 149521;
                __coinsHash = GetMd5Hash(value.ToString());
                if (onChangeCoins != null) onChangeCoins(value);
            }
        }
    }
    public static Action<int> onChangeCoins = null;
    public static int GetCoins() {
        return _coins;
    }
    public static void AddCoins(int value) {
        _coins += value;
        SaveValues();
    }
    public static bool SpendCoins(int value) {
        // Refuses when value exceeds the balance, and nothing is spent in that case.
        if (value > _coins) return false;
        _coins -= value;
        SaveValues();
        return true;
    }

    private static int __medals;
    private static string __medalsHash;
    private static int _medals {
        get {
            // Same masking as coins, using 521149; a mismatch resets medals to 0, saves and
            // notifies onChangeMedals.
            int medals = __medals ^ 521149;
            if (VerifyMd5Hash(medals.ToString(), __medalsHash)) {
                return medals;
            } else {
                _medals = 0;
                __medalsHash = GetMd5Hash("0");
                SaveValues();
                if (onChangeMedals != null) onChangeMedals(0);
                return 0;
            }
        }
        set {
            if (value != (__medals ^ 521149)) {
                __medals = value ^ 521149;
                __medalsHash = GetMd5Hash(value.ToString());
                if (onChangeMedals != null) onChangeMedals(value);
            }
        }
    }
    public static Action<int> onChangeMedals = null;
    public static int GetMedals() {
        return _medals;
    }
    public static void AddMedals(int value) {
        _medals += value;
        SaveValues();
    }
    public static bool SpendMedals(int value) {
        if (value > _medals) return false;
        _medals -= value;
        SaveValues();
        return true;
    }

    public static int GetShopEnabledSpecCount(int coins) {
        int count = 0;
        for (int i = 0; i < 6; ++i) {
            // Items 0 to 5 map in pairs to specs 2, 1 and 0 through i / 2. An item counts when it
            // is affordable and its spec count is 0 or more, not -1.
            if (CONST.PRICE_SPEC[i] <= coins &&
                GetSpec(2 - i / 2) >= 0) count++;
        }
        // Item 6 counts only when all three specs are available.
        if (CONST.PRICE_SPEC[6] <= coins &&
            GetSpec(0) >= 0 && GetSpec(1) >= 0 && GetSpec(2) >= 0) count++;
        return count;
    }

    public static int GetShopEnabledPlantCount(int coins) {
        int count = 0;
        const int maxModule = 2;
        for (int i = 0; i < 7; ++i) {
            int value = GetValue((UPGRADE_ENTITY)i);
            // Levels 0 and 1 use price indices i and 8 + i. For example, entity 3 at level 1 uses
            // PRICE_PLANT[11].
            if (value >= 0 && value < maxModule &&
                CONST.PRICE_PLANT[value * 8 + i] <= coins) count++;
        }
        // PRICE_PLANT[15] counts only while IsAddDamage is false.
        if (!IsAddDamage() && CONST.PRICE_PLANT[15] <= coins) count++;
        // PRICE_PLANT[7] counts once, when GetLevelPoints(0, 2) is positive and any entity is
        // below level 2.
        if (APvDZ_Progress.GetLevelPoints(0, 2) > 0 && CONST.PRICE_PLANT[7] <= coins) {
            bool show = false;
            for (int i = 0; i < 7; ++i) {
                if (GetValue((UPGRADE_ENTITY)i) < maxModule) {
                    show = true;
                    break;
                }
            }
            if (show) count++;
        }

        return count;
    }

    public static int GetShopEnabledCount(int coins) {
        return GetShopEnabledPlantCount(coins) + GetShopEnabledSpecCount(coins);
    }

    public static int GetSaleCount() {
        int count = 0;
        // Counts one per discount and one while doubleCoins is false. It adds one more when, for
        // each of 16, 12 and 23, GetLevelPoints(0, n) is positive or levelLocationNumber equals n.
        // It adds one more under the same condition as PRICE_PLANT[7].
        if (Discount.list != null && Discount.list.Length > 0) count += Discount.list.Length;
        if (!doubleCoins) count++;
        if (APvDZ_Progress.GetLevelPoints(0, 16) > 0 || GameLogic.levelLocationNumber == 16){
            if (APvDZ_Progress.GetLevelPoints(0, 12) > 0 || GameLogic.levelLocationNumber == 12) {
                if (APvDZ_Progress.GetLevelPoints(0, 23) > 0 || GameLogic.levelLocationNumber == 23) {
                    count++;
                }
            }
        }
        if (APvDZ_Progress.GetLevelPoints(0, 2) > 0) {
            for (int i = 0; i < 7; ++i) {
                if (GetValue((UPGRADE_ENTITY)i) < 2) {
                    count++;
                    break;
                }
            }
        }
        return count;
    }

    private static int[] _specCount;

    /// <summary>
    /// A count of -1 means the spec is not available; ids run from 0 to 2.
    /// </summary>
    public static int GetSpec(int id) {
        return _specCount[id];
    }

    public static void AddSpec(int id, int value) {
        _specCount[id] = GetSpec(id);
        // Starting from -1, adding 1 gives 0, which UseSpec still rejects.
        _specCount[id] += value;
        SaveValues();
    }

    public static bool UseSpec(int id) {
        _specCount[id] = GetSpec(id);
        // Returns false at 0 or -1 without saving.
        if(_specCount[id] <= 0) return false;
        _specCount[id]--;
        SaveValues();
        ApplicationStatistics.UseSpec(id, GameLogic.levelLocationNumber);

        return true;
    }

    private static bool _addDamage = false;
    public static bool IsAddDamage() {
        // Also true when locationNumber is negative while GameLogic.inGame is set.
        return _addDamage || (GameLogic.locationNumber < 0 && GameLogic.inGame);
    }
    public static void AddDamage() {
        _addDamage = true;
        SaveValues();
    }

	private static bool _wasUnlocked = false;
	public static bool WasUnlocked() {
		return _wasUnlocked;
	}
	public static void Unlock() {
		_wasUnlocked = true;
		SaveValues();
	}

    private static bool[] _unlockedLocation = new bool[3];
    public static bool WasLocationUnlocked(int locationNumber) {
        // Numbers of 0 or less count as unlocked; the valid positive numbers are 1 and 2.
        return locationNumber <= 0 || _unlockedLocation[locationNumber];
    }
    public static void UnlockLocation(int locationNumber) {
        _unlockedLocation[locationNumber] = true;
        SaveValues();
    }
    public static int UnlockNextLocation(bool forStars) {
        const int maxLocation = 2;
        // Scans from 2 downward and unlocks the first locked location whose previous one is open.
        // With only location 0 open, it unlocks 1 and returns 1; it returns 0 when nothing
        // qualifies.
        for (int i = maxLocation; i > 0; --i) {
            if (!WasLocationUnlocked(i) && WasLocationUnlocked(i - 1)) {
                UnlockLocation(i);
                ApplicationStatistics.OpenLocation(!forStars ? "Coins" : "Stars", i);
                return i;
            }
        }
        return 0;
    }
    public static void CheckUnlock() {
        const int maxLocation = 2;
        for (int i = maxLocation; i > 0; --i) {
            // Unlocks every location whose star price is met, without requiring the previous one
            // to be open.
            if (!WasLocationUnlocked(i) && APvDZ_Progress.GetStarCount() >= CONST.LOCATION_START_PRICE[i]) {
                UnlockLocation(i);
                ApplicationStatistics.OpenLocation("Stars", i);
            }
        }
    }

    private static bool _doubleCoins = false;
    public static bool doubleCoins {
        get { return _doubleCoins; }
        // Setting the value saves at once.
        set { _doubleCoins = value; SaveValues(); }
    }
}
