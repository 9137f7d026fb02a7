/*
 * Tests that level points, stars, achievement streaks, complexity, coins and lives are kept in
 * PlayerPrefs and read back after HostGame.Restart, which stands for a new run of the game. xUnit
 * builds a new instance for each test, so each test gets its own PlayerPrefs file through the
 * UNITY_PLAYERPREFS variable, and Dispose deletes that file. Assertions made after Restart see
 * only what was saved before it.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Progress, coins and lives as PlayerPrefs keeps them between runs of the game.
public class ProgressTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so each instance gets its own file name
    /// in the temp folder.
    /// </summary>
    readonly string _prefs = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N"));

    public ProgressTests()
    {
        // This has to be set before Restart so the restarted host runs with this test's file path
        // in place.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", _prefs);
        HostGame.Restart();
    }

    public void Dispose()
    {
        // File.Delete does not throw when the file was never written.
        File.Delete(_prefs);
    }

    [Fact]
    public void PointsAndStarsSurviveRestart()
    {
        // SetLevelLocationNumber takes the level first and the location second, while STAR_PRICE
        // and GetLevelPoints take the location first. AddPoints returns false for the first score,
        // true for the higher third-star score and false for the lower one. The later
        // GetLevelPoints check shows that the best score is the one kept.
        GameLogic.SetLevelLocationNumber(3, 0);
        Assert.False(APvDZ_Progress.AddPoints(CONST.STAR_PRICE[0, 3, 1]));
        Assert.True(APvDZ_Progress.AddPoints(CONST.STAR_PRICE[0, 3, 2]));
        Assert.False(APvDZ_Progress.AddPoints(CONST.STAR_PRICE[0, 3, 0]));
        GameLogic.SetLevelLocationNumber(0, 1);
        // One point short of the second-star price at location 1, level 0, earns one star.
        APvDZ_Progress.AddPoints(CONST.STAR_PRICE[1, 0, 1] - 1);

        HostGame.Restart();
        Assert.Equal(CONST.STAR_PRICE[0, 3, 2], APvDZ_Progress.GetLevelPoints(0, 3));
        Assert.Equal(3, APvDZ_Progress.GetLevelStars(0, 3));
        Assert.Equal(1, APvDZ_Progress.GetLevelStars(1, 0));
        Assert.Equal(0, APvDZ_Progress.GetLevelStars(0, 4));
        Assert.Equal(1, APvDZ_Progress.GetLocationStars(1));
        // Three stars at location 0, level 3, plus one star at location 1, level 0, gives a total
        // of 4.
        Assert.Equal(4, APvDZ_Progress.GetStarCount());
    }

    [Fact]
    public void AchievementCountsTheBestStreakOfAWonLevel()
    {
        APvDZ_Progress.newAchievements.Clear();
        APvDZ_Progress.ResetParamAll();
        // The counter goes 1, 2, 3, is reset after the third increment, and then reaches 2. The
        // best streak is therefore 3, which shows up as 60 (3 of 5) once a level is won.
        for (int i = 0; i < 5; i++)
        {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PEAS_AMMO);
            if (i == 2)
            {
                APvDZ_Progress.ResetParam(ACHIEVEMENT.PEAS_AMMO);
            }
        }
        // A lost level leaves the progress at 0, so a streak counts only with a win.
        APvDZ_Progress.EndLevel(false, 20000);
        Assert.Equal(0f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.PEAS_AMMO));
        APvDZ_Progress.EndLevel(true, 20000);
        Assert.Equal(60f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.PEAS_AMMO));
        Assert.Empty(APvDZ_Progress.newAchievements);

        APvDZ_Progress.ResetParamAll();
        for (int i = 0; i < 5; i++)
        {
            APvDZ_Progress.IncParam(ACHIEVEMENT.PEAS_AMMO);
        }
        // An unbroken streak of 5 completes the achievement and adds it to newAchievements once.
        APvDZ_Progress.EndLevel(true, 20000);
        Assert.Equal(new[] { (int)ACHIEVEMENT.PEAS_AMMO }, APvDZ_Progress.newAchievements);
        HostGame.Restart();
        Assert.Equal(100f, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.PEAS_AMMO));
    }

    [Fact]
    public void ComplexityFollowsTheLastResults()
    {
        // Two wins lead to complexity 1. After four losses it drops to -2.
        APvDZ_Progress.SaveComplexityStatistic(true, 0);
        APvDZ_Progress.SaveComplexityStatistic(true, 0);
        APvDZ_Progress.CalculateComplexity();
        Assert.Equal(1, APvDZ_Progress.complexity);
        for (int i = 0; i < 4; i++)
        {
            APvDZ_Progress.SaveComplexityStatistic(false, 6);
        }
        APvDZ_Progress.CalculateComplexity();
        Assert.Equal(-2, APvDZ_Progress.complexity);
    }

    [Fact]
    public void CoinsSurviveRestart()
    {
        Upgrade.AddCoins(500);
        // 500 - 200 = 300. The refused spend of 1000 changes nothing.
        Assert.True(Upgrade.SpendCoins(200));
        Assert.False(Upgrade.SpendCoins(1000));
        HostGame.Restart();
        Assert.Equal(300, Upgrade.GetCoins());
    }

    [Fact]
    public void TamperedCoinsResetTheStore()
    {
        Upgrade.AddCoins(500);
        // Writing the "coins" key directly, past Upgrade, makes the restarted store fall back to 0
        // coins and 2 medals.
        PlayerPrefs.SetInt("coins", 99999);
        PlayerPrefs.Save();
        HostGame.Restart();
        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(2, Upgrade.GetMedals());
    }

    [Fact]
    public void LivesAreSpentAndComeBackOverTime()
    {
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        Upgrade.SpendLife();
        Upgrade.SpendLife();
        HostGame.Restart();
        Assert.Equal(CONST.MAX_LIFE_COUNT - 2, Upgrade.GetLifes());

        // the clock moves on by one life's time
        FieldInfo time = typeof(Upgrade).GetField("_maxLifesTime", BindingFlags.NonPublic | BindingFlags.Static);
        // Moving _maxLifesTime back by one life interval returns one life (MAX - 2 becomes MAX -
        // 1). Setting it to now gives all the lives back.
        time.SetValue(null, Upgrade.maxLifesTime.AddMinutes(-CONST.ADD_LIFE_MINUTES_COUNT));
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
        time.SetValue(null, DateTime.UtcNow);
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
    }
}
