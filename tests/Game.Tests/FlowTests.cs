using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A level's flow around the play: tutorial hints, pause and resume, and the end of a level (points, coins, stars,
// achievements, lives) with the buttons that lead on.
public class FlowTests
{
    // The hint the hint popup shows, or -1 when it is closed.
    static int Hint()
    {
        // FindIndex also gives -1 when the popup is open with no hint active, so callers cannot
        // tell that case from a closed popup.
        HintMenu menu = BaseMenu.activePopupMenu as HintMenu;
        return menu == null ? -1 : Array.FindIndex(menu.hintList, h => h.activeSelf);
    }

    /// <summary>
    /// Two snapshots compare position by position in the order found, so an equal pair means no
    /// enemy moved in between.
    /// </summary>
    static Vector3[] EnemiesAt()
    {
        return Object.FindObjectsOfType<BaseEnemy>().Select(e => e.transform.position).ToArray();
    }

    // Plays half seconds until done (at most the given seconds), answering hints with OK.
    static void RunUntil(Func<bool> done, float seconds)
    {
        // Each round counts 15 frames as 0.5 s, so a limit of 90 allows at most 180 rounds, or
        // 2700 frames.
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            // A hint left open would hold the play, and the condition might never come true.
            if (Hint() >= 0)
                HostGame.Run("click HintMenu OK");
            Commands.Frames(15);
        }
        // Checked once more, so running out of time fails the test rather than returning quietly.
        Assert.True(done());
    }

    // Level 1 of the map, with airstrikes bought before.
    static void StartLevel1WithAirstrikes(params string[] prefs)
    {
        // The airstrikes are added at the main menu, before the level loads, so the level starts
        // with them in stock.
        HostGame.PlayLevel(0, () => Upgrade.AddSpec(0, 5), prefs);
        // The level opens under a hint; OK clears it before any frame of play is counted.
        HostGame.Run("click HintMenu OK");
    }

    // An airstrike falls whenever a zombie comes near, until the level is won. Gives the level's points and the
    // fertilizers' health as the frame that ended it began (nothing public shows the points during play).
    static int WinWithAirstrikes(out int points)
    {
        // Both values are read at the top of each round, so after the last frame they still hold
        // what that frame started with.
        int health = points = 0;
        // isEnd is checked after every step, so the loop stops on the ending frame; 1800 frames is
        // the limit before the win assert fails.
        for (int frame = 0, wait = 0; frame < 1800 && !GameLogic.isEnd; frame++)
        {
            points = HostGame.Level();
            health = Fertilizer.GetCount();
            // wait drops every round, so after a strike the next one waits 151 rounds; the enemy
            // search runs only once wait is below zero. Only living zombies left of x = 5 count.
            if (--wait < 0 && Object.FindObjectsOfType<BaseEnemy>().Any(e => e.health > 0 && e.transform.position.x < 5))
            {
                // This round advances no frame, so the next round reads the same points and health
                // again.
                HostGame.Run("click GameMenu UsePowerup 0");
                wait = 150;
            }
            else
                Commands.Frames(1);
        }
        // A lost level also ends the loop, so the win is checked here.
        Assert.True(GameLogic.isEnd && !GameLogic.isLose);
        return health;
    }

    [Fact]
    public void TheIntroTeachesBetweenPausesAndItsLossLeadsToTheComic()
    {
        HostGame.NewGame();
        HostGame.Run("run 3", "click MainMenu Play", "run 4");
        // The first Play of a new game lands in level -31, with hint 14 open and play paused.
        Assert.Equal(-31, GameLogic.levelLocationNumber);
        Assert.Equal(14, Hint());
        Assert.True(GameLogic.isPause);
        HostGame.Run("click HintMenu OK");
        Assert.False(GameLogic.isPause);

        // The sunflower throws its six seeds; a shot while it reloads brings the tomato hint, and play waits for it.
        SunflowerAG sunflower = Object.FindObjectsOfType<SunflowerAG>().Single();
        // At most 40 throws of half a second each; the loop stops as soon as any hint shows.
        for (int i = 0; i < 40 && Hint() < 0; i++)
            HostGame.Run("drag 900 270", "release 920 280", "run 0.5");
        Assert.Equal(15, Hint());
        Assert.Equal(PLANT_PHASE.RELOAD_START, sunflower.phase);
        Vector3[] enemies = EnemiesAt();
        Assert.NotEmpty(enemies);
        HostGame.Run("run 2");
        // Two seconds under the tomato hint leave every enemy in place: the hint holds play.
        Assert.Equal(enemies, EnemiesAt());
        HostGame.Run("click HintMenu OK", "run 1");
        // One second after OK the enemies have moved again.
        Assert.NotEqual(enemies, EnemiesAt());

        // The King falls on the garden: the level is lost, the intro marked seen and the comic follows.
        RunUntil(() => Object.FindObjectsOfType<CameraHorFOV>().Length > 0, 90);
        Assert.Equal(1, PlayerPrefs.GetInt("was_intro"));
        // The intro's loss costs no life.
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
    }

    [Fact]
    public void TheTomatoHintRepeatsUntilTheTomatoThrowsAndTheCarrotHintWaitsForTheCarrot()
    {
        HostGame.PlayLevel(2);
        Assert.Equal(1, Hint());
        // At 11.5 s after OK the tomato hint has not come back yet.
        HostGame.Run("click HintMenu OK", "run 11.5");
        Assert.Equal(-1, Hint());
        HostGame.Run("run 0.5");
        // At 12 s it is back, since the tomato has still not thrown.
        Assert.Equal(1, Hint());
        // A throw (Alpha2, then a drag and release on the field) stops the repeats: 24 s pass with
        // no hint.
        HostGame.Run("click HintMenu OK", "key Alpha2", "drag 900 400", "release 900 400", "run 24");
        Assert.Equal(-1, Hint());
        Assert.False(GameLogic.isPause);

        HostGame.PlayLevel(3);
        // Level 3 starts with no hint; hint 12 waits until a carrot is in the scene.
        Assert.Equal(-1, Hint());
        RunUntil(() => Hint() == 12, 10);
        Assert.NotEmpty(Object.FindObjectsOfType<Carrot>());
    }

    [Fact]
    public void ThePauseButtonEscapeAndTheAppPauseHoldThePlayUntilResumedAndExitLeadsToTheMap()
    {
        HostGame.PlayLevel(0);
        // Escape closes the hint; it does not pause the game under it.
        HostGame.Run("key Escape", "run 8");
        Assert.Null(BaseMenu.activePopupMenu);
        Assert.False(GameLogic.isPause);

        Vector3[] enemies = EnemiesAt();
        // Twenty seconds under the pause menu leave every enemy in place.
        HostGame.Run("click GameMenu Pause", "run 20");
        Assert.IsType<PauseMenu>(BaseMenu.activePopupMenu);
        Assert.Equal(enemies, EnemiesAt());
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes()); // the round's clock stopped short of FREE_ROUND_TIME
        HostGame.Run("click PauseMenu Resume", "run 1");
        Assert.Null(BaseMenu.activePopupMenu);
        // One second after Resume the enemies have moved.
        Assert.NotEqual(enemies, EnemiesAt());

        // Escape opens the pause menu during play and closes it again while it is open.
        HostGame.Run("key Escape");
        Assert.IsType<PauseMenu>(BaseMenu.activePopupMenu);
        Assert.True(GameLogic.isPause);
        HostGame.Run("key Escape");
        Assert.Null(BaseMenu.activePopupMenu);
        Assert.False(GameLogic.isPause);

        // The app goes to the background and back: the pause menu waits for the player.
        HostGame.Run("pause on", "pause off");
        // The snapshot is taken after the app is back, so the next second shows that the pause
        // menu holds play.
        enemies = EnemiesAt();
        HostGame.Run("run 1");
        Assert.IsType<PauseMenu>(BaseMenu.activePopupMenu);
        Assert.Equal(enemies, EnemiesAt());
        HostGame.Run("click PauseMenu Resume");
        Assert.False(GameLogic.isPause);

        HostGame.Run("click GameMenu Pause", "click PauseMenu OpenLevelSelect");
        // Leaving for the map asks first; nothing changes until OK.
        Assert.IsType<WaitMenu>(BaseMenu.activePopupMenu);
        HostGame.Run("click WaitMenu OK", "run 3");
        // After the exit the menus reopen at index 2, the map.
        Assert.Equal(2, MenuController.startMenuIndex);
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
    }

    [Fact]
    public void AWonLevelScoresPaysRatesRefundsTheLifeAndTheMapMovesToTheNextLevel()
    {
        StartLevel1WithAirstrikes();
        // A life goes after FREE_ROUND_TIME of play; the win gives it back.
        HostGame.Run("run " + (CONST.FREE_ROUND_TIME + 1));
        // FREE_ROUND_TIME plus one second of play has cost one life.
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
        int points;
        int health = WinWithAirstrikes(out points);
        // The life comes back as the win is scored, before the end menu opens.
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        HostGame.Run("run 8");
        WinLoseMenu menu = Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        Assert.True(menu.winOrLose[0].activeSelf);
        // Each fertilizer left adds 1000 points: 12000 in play with 4 fertilizers left show as
        // 16000.
        points += 1000 * health;
        Assert.Equal(points.ToString(), menu.pointsCount.text);
        Assert.Equal(points, APvDZ_Progress.GetLevelPoints(0, 0));
        // Level 0 of location 0 pays COINS_LEVEL[0] plus COINS_FERTILIZER[0] for each fertilizer
        // left.
        int coins = CONST.COINS_LEVEL[0] + health * CONST.COINS_FERTILIZER[0];
        Assert.Equal(coins.ToString(), menu.coinsCount.text);
        Assert.Equal(coins, Upgrade.GetCoins());
        // Stars are the number of the level's three STAR_PRICE thresholds reached, 0 to 3.
        int stars = Enumerable.Range(0, 3).Count(i => points >= CONST.STAR_PRICE[0, 0, i]);
        Assert.Equal(stars, APvDZ_Progress.GetLevelStars(0, 0));
        Assert.Equal(stars, menu.stars.Count(s => s.fillAmount >= 1));
        Assert.Equal(Color.clear, menu.newHighScore.color); // a first score is no record

        HostGame.Run("click WinLoseMenu NextLevel", "run 1");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        // NextLevel opens the map with a move pending; three seconds later it has moved on to
        // level 1.
        Assert.True(LevelSelectMenu.needMove);
        HostGame.Run("run 3");
        Assert.False(LevelSelectMenu.needMove);
        Assert.Equal(1, GameLogic.levelLocationNumber);
    }

    [Fact]
    public void AReplayPaysTheReplayTablesAndBonusCoinsDoubledAndTheMapStays()
    {
        // A stored points_0_0 of 1 makes this a replay, which any win beats, so the record mark
        // shows.
        StartLevel1WithAirstrikes("double_coins", "points_0_0");
        // The bonus coins are counted before the doubling below.
        GameLogic.TakeBonus(BONUS_TYPE.COIN_GOLD); // a gold coin tapped: 20
        int health = WinWithAirstrikes(out _);
        HostGame.Run("run 10");
        WinLoseMenu menu = Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        // Everything is doubled, the gold coin's 20 as well: with 20 + L + 3 F earned, the menu
        // shows twice that.
        int coins = 2 * (20 + CONST.COINS_LEVEL_ANOTHER[0] + health * CONST.COINS_FERTILIZER_ANOTHER[0]);
        Assert.Equal(coins.ToString(), menu.coinsCount.text);
        Assert.Equal(coins, Upgrade.GetCoins());
        Assert.Equal(Color.white, menu.newHighScore.color);

        HostGame.Run("click WinLoseMenu OpenLevelSelect", "run 1");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        // A replay leaves the map where it is.
        Assert.False(LevelSelectMenu.needMove);
    }

    [Fact]
    public void ALostLevelKeepsNothingShowsNewAchievementsFirstAndRestarts()
    {
        // Upgrades bought in the shop before the level bring an achievement, shown at the level's end.
        HostGame.PlayLevel(16, () =>
        {
            // The first six UPGRADE_ENTITY values are set to 2; the achievement is already queued
            // before the level loads.
            for (int i = 0; i < 6; i++)
                Upgrade.SetValue((UPGRADE_ENTITY)i, 2);
            Assert.Equal(new[] { (int)ACHIEVEMENT.POLKAN }, APvDZ_Progress.newAchievements);
        });

        // Level 17's first zombie brings the first aid hint with two free ones: play waits, the pause button too, until
        // one is used.
        GameMenu game = Object.FindObjectsOfType<GameMenu>().Single();
        // The hint on the first aid button pauses play until one is used.
        Assert.True(game.powerupButton[2].hint.activeSelf);
        Assert.Equal("2", game.powerupButton[2].count.text);
        Assert.True(GameLogic.isPause);
        // While that hint holds, the pause button opens no menu.
        HostGame.Run("click GameMenu Pause");
        Assert.Null(BaseMenu.activePopupMenu);
        HostGame.Run("click GameMenu UsePowerup 2");
        Assert.False(GameLogic.isPause);
        Assert.Equal(0, Upgrade.GetSpec(2));
        // A silver coin is taken, but the loss below keeps no coins.
        GameLogic.TakeBonus(BONUS_TYPE.COIN_SILVER);

        // The extra-life offer comes first; the achievements window only follows once it runs out.
        RunUntil(() => BaseMenu.activePopupMenu is AdditionalLifeMenu, 90);
        RunUntil(() => BaseMenu.activePopupMenu is AchievementsNewWindow, 10);
        // The end menu is already under the achievements window once that window closes.
        HostGame.Run("click AchievementsNewWindow ClickBackButton");
        WinLoseMenu menu = Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        Assert.True(menu.winOrLose[1].activeSelf);
        Assert.Equal("0", menu.coinsCount.text);
        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(0, APvDZ_Progress.GetLevelPoints(0, 16));
        Assert.Equal(0, Upgrade.GetSpec(2)); // the hint's spare first aid is kept only on a win
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes()); // one life, gone after FREE_ROUND_TIME

        HostGame.Run("click WinLoseMenu RestartLevel False", "run 3");
        Assert.Equal(16, GameLogic.levelLocationNumber);
        Assert.False(GameLogic.isEnd);
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
    }
}
