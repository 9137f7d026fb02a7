using System.Collections.Generic;
using UnityEngine;

// The player's progress, kept in PlayerPrefs: level points and stars, played levels,
// achievements and the game's complexity.
public static class APvDZ_Progress
{
    const int LOCATION_COUNT = 3;
    const int LEVEL_COUNT = 30;
    const string COMPLEXITY_KEY = "complexity_statistic";

    public static List<int> newAchievements = new List<int>();

    // -2..2: from the last results (SaveComplexityStatistic)
    public static int complexity { get; private set; }

    // the feats of the level being played: current run and best run
    static int[] _params = new int[System.Enum.GetValues(typeof(ACHIEVEMENT)).Length];
    static int[] _best = new int[_params.Length];

    public static void Init()
    {
        CalculateComplexity();
    }

    #region Levels
    public static int GetLevelPoints(int location, int level)
    {
        return PlayerPrefs.GetInt("points_" + location + "_" + level, 0);
    }

    public static int GetLevelPoints()
    {
        return GetLevelPoints(GameLogic.locationNumber, GameLogic.levelNumber);
    }

    // keeps the points of the current level if they beat the stored ones; true = a new record
    public static bool AddPoints(int points)
    {
        int old = GetLevelPoints();
        if (points <= old)
        {
            return false;
        }
        PlayerPrefs.SetInt("points_" + GameLogic.locationNumber + "_" + GameLogic.levelNumber, points);
        PlayerPrefs.Save();
        return old > 0;
    }

    // a star for each of CONST.STAR_PRICE[location, level, 0..2] reached
    public static int GetLevelStars(int location, int level)
    {
        int points = GetLevelPoints(location, level);
        int stars = 0;
        while (points > 0 && stars < 3 && points >= CONST.STAR_PRICE[location, level, stars])
        {
            stars++;
        }
        return stars;
    }

    public static int GetLocationStars(int location)
    {
        int stars = 0;
        for (int i = 0; i < LEVEL_COUNT; ++i)
        {
            stars += GetLevelStars(location, i);
        }
        return stars;
    }

    public static int GetStarCount()
    {
        int stars = 0;
        for (int i = 0; i < LOCATION_COUNT; ++i)
        {
            stars += GetLocationStars(i);
        }
        return stars;
    }

    public static void SetPlayed(int location, int level)
    {
        PlayerPrefs.SetInt("played_" + location + "_" + level, 1);
        PlayerPrefs.Save();
    }

    public static bool WasPlayed(int location, int level)
    {
        return PlayerPrefs.GetInt("played_" + location + "_" + level, 0) > 0;
    }

    // a level is won with points above 0: then its feats count towards the achievements
    public static void EndLevel(bool win, int points)
    {
        if (!win || points <= 0)
        {
            return;
        }
        for (int i = 0; i < _best.Length; ++i)
        {
            if (_best[i] > 0)
            {
                UnlockAchievement((ACHIEVEMENT)i, 100f * _best[i] / Target((ACHIEVEMENT)i));
            }
        }
    }
    #endregion

    #region Achievements
    // how many times the feat must happen in one won level
    static int Target(ACHIEVEMENT achievement)
    {
        switch (achievement)
        {
            case ACHIEVEMENT.PEAS_AMMO:        // volleys with all peas hitting, in a row
            case ACHIEVEMENT.POISON:           // zombies killed by poison, in a row
            case ACHIEVEMENT.DESCENT:          // infantry shot while coming down
                return 5;
            case ACHIEVEMENT.FIREWORK:         // zombies killed by a pyrotechnist's blast
            case ACHIEVEMENT.WICK:             // zombies killed by a pyrotechnist's rocket
            case ACHIEVEMENT.PRIDE:            // zombies hit by a falling bird
            case ACHIEVEMENT.NOSEDIVE:         // birds shot while diving
            case ACHIEVEMENT.PILOT_SLOW:       // slowed pilots shot
            case ACHIEVEMENT.FAST_JACKSON:     // Jacksons shot while dashing
            case ACHIEVEMENT.INFANTRY_GRENADE: // infantry shot while throwing
                return 3;
            default:                           // RED_PUMPKIN, CUT_LIANE, GODLIKE, EARTHQUAKE, THRILLER, ICE_GRAVE
                return 1;
        }
    }

    public static void IncParam(ACHIEVEMENT achievement)
    {
        int i = (int)achievement;
        _params[i]++;
        _best[i] = Mathf.Max(_best[i], _params[i]);
    }

    public static void ResetParam(ACHIEVEMENT achievement)
    {
        _params[(int)achievement] = 0;
    }

    public static void ResetParamAll()
    {
        for (int i = 0; i < _params.Length; ++i)
        {
            _params[i] = 0;
            _best[i] = 0;
        }
    }

    // progress only grows; reaching 100 makes the achievement new
    public static void UnlockAchievement(ACHIEVEMENT achievement, float percent)
    {
        int value = Mathf.Min((int)percent, 100);
        if (value <= GetAchievementProgress((int)achievement))
        {
            return;
        }
        PlayerPrefs.SetInt("achievement_" + achievement, value);
        PlayerPrefs.Save();
        if (value >= 100)
        {
            newAchievements.Add((int)achievement);
        }
    }

    public static float GetAchievementProgress(int index)
    {
        return PlayerPrefs.GetInt("achievement_" + (ACHIEVEMENT)index, 0);
    }
    #endregion

    #region Complexity
    // the last 4 results, newest first: '+' a win without lost fertilizers, '0' another win, '-' a loss
    public static void SaveComplexityStatistic(bool win, int deathFertilizerCount)
    {
        string results = (win ? (deathFertilizerCount == 0 ? "+" : "0") : "-") + PlayerPrefs.GetString(COMPLEXITY_KEY, "");
        PlayerPrefs.SetString(COMPLEXITY_KEY, results.Substring(0, Mathf.Min(results.Length, 4)));
        PlayerPrefs.Save();
    }

    // two results of a kind make the game one step harder or easier
    public static void CalculateComplexity()
    {
        int sum = 0;
        foreach (char c in PlayerPrefs.GetString(COMPLEXITY_KEY, ""))
        {
            sum += c == '+' ? 1 : c == '-' ? -1 : 0;
        }
        complexity = sum / 2;
    }
    #endregion
}
