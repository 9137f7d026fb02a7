/*
 * Each public method passes its own name and arguments to Log, which writes one line to the Unity
 * console; nothing is sent, stored or returned, so the game behaves the same whatever these calls
 * get.
 */
using UnityEngine;

// The game's analytics: the service can't be had, so each event is written to the log.
public static class ApplicationStatistics
{
    /// <summary>
    /// string.Join turns each argument into text with ToString, writes a null as empty, and leaves
    /// empty parentheses when no arguments are given; for example ZeroEnd(4, true, false) logs
    /// "Statistics: ZeroEnd(4, True, False)".
    /// </summary>
    static void Log(string name, params object[] args)
    {
        Debug.Log("Statistics: " + name + "(" + string.Join(", ", args) + ")");
    }

    public static void StartLevel()
    {
        Log("StartLevel");
    }

    public static void ZeroStart(string from)
    {
        Log("ZeroStart", from);
    }

    public static void ZeroEnd(int killEnemyCount, bool tomatoShot, bool cornShot)
    {
        Log("ZeroEnd", killEnemyCount, tomatoShot, cornShot);
    }

    public static void WinLoseLevel(bool win, int level, bool gameCompleted, int lostFertilizers, int levelStars, int locationStars, int allStars)
    {
        Log("WinLoseLevel", win, level, gameCompleted, lostFertilizers, levelStars, locationStars, allStars);
    }

    public static void RestartLevel(string reason, int level)
    {
        Log("RestartLevel", reason, level);
    }

    public static void RestoreLifes(string way)
    {
        Log("RestoreLifes", way);
    }

    public static void UseSpec(int spec, int level)
    {
        Log("UseSpec", spec, level);
    }

    public static void OpenLocation(string way, int location)
    {
        Log("OpenLocation", way, location);
    }

    public static void ClickBuyContinue(int level)
    {
        Log("ClickBuyContinue", level);
    }

    public static void BoughtContinue(string from, int level)
    {
        Log("BoughtContinue", from, level);
    }
}
