/*
 * Drives the game through the host's commands to check its menus and meta game. It covers the menu
 * stack and Escape, the first run's tutorial and intro, the map opening levels and showing stars,
 * locations opened by stars or by coins, the briefing, lives spent and refilled, and the final
 * after the last level and after the King's level. Progress is put in place directly with Pass and
 * PassMinutes rather than played. Map, Stars, Bar and RedHearts read what the scene currently
 * shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Menus and meta through the host: the menus of "interface", the level map and its locations, briefings, lives,
// the intro and the final.
public class MenuTests
{
    // A level result stored as the game stores it: the points of the current level (APvDZ_Progress.AddPoints).
    static void Pass(int level, int points)
    {
        // A flat level index splits into number = level % 30 and location = level / 30; level 35,
        // for example, is number 5 of location 1. It must be set first, because AddPoints credits
        // whatever level is current.
        GameLogic.SetLevelLocationNumber(level % 30, level / 30);
        APvDZ_Progress.AddPoints(points);
    }

    // The clock moving on for the lives: Upgrade's time of full lives moves back and is saved as Upgrade saves it.
    static void PassMinutes(double minutes)
    {
        // Reflection reaches the private static time of full lives; moving it back by the given
        // minutes is how elapsed time is faked, so PassMinutes(30) makes it 30 minutes earlier.
        typeof(Upgrade).GetField("_maxLifesTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Upgrade.maxLifesTime.AddMinutes(-minutes));
        // SaveValues is invoked as well, so the shifted time is stored the way Upgrade stores its
        // own.
        typeof(Upgrade).GetMethod("SaveValues", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    static LevelSelectMenu Map()
    {
        // Single fails if the scene holds no map or more than one.
        return Object.FindObjectsOfType<LevelSelectMenu>().Single();
    }

    static int Stars(LevelButtonNew button)
    {
        // Only star objects active in the hierarchy count as shown.
        return button.stars.Count(s => s.gameObject.activeInHierarchy);
    }

    static HealthBar Bar(BaseMenu menu)
    {
        // The bar is picked as the direct child of the given menu, and Single fails when there is
        // none or more than one.
        return Object.FindObjectsOfType<HealthBar>().Single(b => b.transform.parent == menu.transform);
    }

    static int RedHearts(HealthBar bar)
    {
        // A heart counts as full when its red channel is 255; any other tint counts as empty.
        return bar.hearts.Count(h => ((Color32)h.color).r == 255);
    }

    [Fact]
    public void MenusOpenAndBackOrEscapeClosesOnlyTheTopOne()
    {
        // With the was_intro key already set, Play goes to the map rather than to the tutorial
        // that the next test sees.
        HostGame.NewGame("was_intro");
        HostGame.Run("run 3", "click MainMenu OpenAchievements");
        Assert.IsType<AchievementsMenu>(BaseMenu.activeMenu);
        HostGame.Run("key Escape");
        Assert.IsType<MainMenu>(BaseMenu.activeMenu);
        HostGame.Run("click MainMenu OpenShop");
        Assert.IsType<ShopMenu>(BaseMenu.activeMenu);
        HostGame.Run("click ShopMenu ClickBackButton", "click MainMenu Play");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        Assert.True(Map().locationMapNew.gameObject.activeSelf);

        // A popup over the map: Escape closes the popup, the map stays.
        HostGame.Run("click LevelSelectMenu PlayLevel 0");
        // The briefing opens as a popup, while the map stays the active menu beneath it.
        Assert.IsType<BriefingMenu>(BaseMenu.activePopupMenu);
        HostGame.Run("key Escape");
        Assert.Null(BaseMenu.activePopupMenu);
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        HostGame.Run("click LevelSelectMenu ShowLifes");
        // The lives window is a WaitMenu, so it is told apart from the others by its name rather
        // than its type.
        Assert.Equal("HealthMenu", BaseMenu.activePopupMenu.name);
        HostGame.Run("click WaitMenu ClickBackButton");
        Assert.Null(BaseMenu.activePopupMenu);
        HostGame.Run("click LevelSelectMenu OpenShop 1", "key Escape");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);

        // The map goes back to the main menu, which has nothing behind it.
        LevelSelectMenu map = Map();
        HostGame.Run("key Escape");
        Assert.IsType<MainMenu>(BaseMenu.activeMenu);
        Assert.False(map.locationMapNew.gameObject.activeSelf);
        // A second Escape on the main menu leaves it in place.
        HostGame.Run("key Escape");
        Assert.IsType<MainMenu>(BaseMenu.activeMenu);
    }

    [Fact]
    public void TheFirstPlayRunsTheTutorialThenTheIntroWhichSkipsToTheBriefingOfLevel1()
    {
        HostGame.NewGame();
        HostGame.Run("run 3", "click MainMenu Play", "run 4");
        Assert.Equal(-31, GameLogic.levelLocationNumber);
        // Hints are closed and time runs on, for at most 200 steps, until the intro's camera
        // appears.
        for (int t = 0; t < 200 && Object.FindObjectsOfType<CameraHorFOV>().Length == 0; t++)
        {
            HostGame.Run(BaseMenu.activePopupMenu is HintMenu ? "click HintMenu OK" : "run 1");
        }
        CameraHorFOV intro = Object.FindObjectsOfType<CameraHorFOV>().Single();
        // The key is set once the intro starts, so later runs skip it.
        Assert.Equal(1, PlayerPrefs.GetInt("was_intro", 0));
        // No credits are present, which tells the intro apart from the final that also uses
        // CameraHorFOV.
        Assert.Empty(Object.FindObjectsOfType<CreditsMove>());

        // The skip button slides in after 8 s.
        HostGame.Run("run 7");
        // After 7 s the skip button is still parked at x 220; by 9 s it has slid below 0.
        Assert.Equal(220f, intro.skipButton.anchoredPosition.x);
        HostGame.Run("run 2");
        Assert.True(intro.skipButton.anchoredPosition.x < 0f);
        HostGame.Run("click CameraHorFOV Load", "run 3");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        Assert.IsType<BriefingMenu>(BaseMenu.activePopupMenu);
        // Loading from the intro opens the map with the briefing of index 0.
        Assert.Equal(0, GameLogic.levelLocationNumber);
        Assert.False(CameraHorFOV.needAnim);

        // The next run's Play opens the map.
        HostGame.Restart();
        // After the host restarts, the intro is marked as seen, so Play opens the bare map with no
        // briefing.
        HostGame.Run("key Escape", "key Escape", "click MainMenu Play");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        Assert.Null(BaseMenu.activePopupMenu);
    }

    [Fact]
    public void TheMapOpensLevelsAsEarlierOnesArePassedShowsTheirStarsAndScrollsToTheLast()
    {
        HostGame.NewGame("was_intro");
        HostGame.Run("run 3", "click MainMenu Play");
        // The scroll and backdrop positions are kept from before any level is passed, for
        // comparison once levels are passed.
        float scroll = Map().mapScroll.normalizedPosition.x;
        float backdrop = Map().locationMapNew.transform.localPosition.x;
        Assert.True(Map().buttons[0].back.interactable);
        Assert.False(Map().buttons[1].back.interactable);

        // These are the stars wanted per level; each level is given the price of its star count,
        // for example STAR_PRICE[0, 1, 1] for the two stars of index 1, while index 3 gets 100
        // points and is expected to show none.
        int[] stars = { 3, 2, 1, 0, 3 };
        for (int i = 0; i < stars.Length; i++)
        {
            Pass(i, stars[i] == 0 ? 100 : CONST.STAR_PRICE[0, i, stars[i] - 1]);
        }
        // The map is reopened so that it reads the new progress.
        HostGame.Run("key Escape", "click MainMenu Play");
        LevelSelectMenu map = Map();
        // The current level moves to 5, the first one not passed.
        Assert.Equal(5, GameLogic.levelLocationNumber);
        Assert.Equal(new[] { 3, 2, 1, 0, 3, 0 }, map.buttons.Take(6).Select(Stars));
        Assert.All(map.buttons.Take(6), b => Assert.True(b.back.interactable));
        Assert.All(map.buttons.Skip(6), b => Assert.False(b.back.interactable));
        // The avatar is anchored on the button of the current level.
        Assert.Equal(((RectTransform)map.buttons[5].transform).anchorMin, ((RectTransform)map.myAvatar.transform).anchorMin);
        // The map has scrolled forward and its backdrop has moved left.
        Assert.True(map.mapScroll.normalizedPosition.x > scroll);
        Assert.True(map.locationMapNew.transform.localPosition.x < backdrop);
    }

    [Fact]
    public void TheNextLocationOpensByStarsByItself()
    {
        HostGame.NewGame("was_intro");
        for (int i = 0; i < 30; i++)
        {
            // The second star's price on all 30 levels gives 60 stars, which is enough for
            // location 1 as the next assertion checks.
            Pass(i, CONST.STAR_PRICE[0, i, 1]);
        }
        HostGame.Run("run 3", "click MainMenu Play");
        LevelSelectMenu map = Map();
        Assert.True(60 >= CONST.LOCATION_START_PRICE[1]);
        Assert.True(Upgrade.WasLocationUnlocked(1));
        Assert.Equal(30, GameLogic.levelLocationNumber);
        // Location 1 is unlocked, but its first button stays shut until the lock's animation has
        // run.
        Assert.False(map.buttons[30].back.interactable);

        // The lock's balloon flies off and level 31 opens.
        HostGame.Run("run 3");
        Assert.True(map.buttons[30].back.interactable);
        Assert.False(map.buttons[31].back.interactable);
        // The balloon ends at y 1300, compared to one decimal.
        Assert.Equal(1300f, map.locationLocks[1].baloon.anchoredPosition.y, 1);
        Assert.False(map.locationLocks[1].dark.gameObject.activeSelf);
        Assert.False(Upgrade.WasLocationUnlocked(2));

        // Opened again, the map shows no lock on location 1 and no unlock button yet on location 2.
        HostGame.Run("key Escape", "click MainMenu Play");
        // The map is the same object, now redrawn from the stored progress.
        Assert.False(map.locationLocks[1].unlockButton.activeInHierarchy);
        Assert.True(map.locationLocks[2].baloon.gameObject.activeInHierarchy);
        Assert.False(map.locationLocks[2].unlockButton.activeInHierarchy);
    }

    [Fact]
    public void ALocationWithoutEnoughStarsOpensForCoinsAndAVideoTopsUpTheCoins()
    {
        HostGame.NewGame("was_intro");
        for (int i = 0; i < 30; i++)
        {
            // One star on each of the 30 levels makes 30, short of the 45 shown on the lock.
            Pass(i, CONST.STAR_PRICE[0, i, 0]);
        }
        // The coins are set one below PRICE_SPEC[8]. With P as that price, the video raises them
        // to P + 4999, and opening the location then leaves exactly 4999.
        Upgrade.AddCoins(CONST.PRICE_SPEC[8] - 1);
        HostGame.Run("run 3", "click MainMenu Play", "run 3");
        LevelSelectMenu map = Map();
        Assert.False(Upgrade.WasLocationUnlocked(1));
        Assert.False(map.buttons[30].back.interactable);
        Assert.Equal("30/45", map.locationLocks[1].starLabels.text);
        Assert.True(map.locationLocks[1].unlockButton.activeInHierarchy);

        // One coin short: the game offers a video for 5000 coins; the location stays shut.
        HostGame.Run("click LevelSelectMenu OpenLocation 1");
        WaitMenu window = map.openLocationWindow;
        Assert.Same(window, BaseMenu.activePopupMenu);
        Assert.Equal("Labs", window.caption.text);
        Assert.Equal("30/45", window.description.text);
        HostGame.Run("click WaitMenu OK");
        Assert.NotNull(Tips.Instance.dialog);
        HostGame.Run("click Tips Yes");
        Assert.Equal(CONST.PRICE_SPEC[8] - 1 + 5000, Upgrade.GetCoins());
        Assert.False(Upgrade.WasLocationUnlocked(1));

        // Console output is captured to find the statistics line, and the console is restored in
        // finally whatever happens.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // The second try has enough coins, and the three seconds let the lock's animation
            // finish.
            HostGame.Run("click LevelSelectMenu OpenLocation 1", "click WaitMenu OK", "run 3");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.True(Upgrade.WasLocationUnlocked(1));
        Assert.Equal(4999, Upgrade.GetCoins());
        Assert.Contains("Statistics: OpenLocation(Coins, 1)", log.ToString());
        Assert.True(map.buttons[30].back.interactable);
    }

    [Fact]
    public void TheBriefingShowsItsLevelAndPlaySpendsNothingWhileLivesAreLeft()
    {
        HostGame.NewGame("was_intro");
        for (int i = 0; i < 3; i++)
        {
            Pass(i, CONST.STAR_PRICE[0, i, 0]);
        }
        // Index 3 is shown to the player as "Level 4".
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu PlayLevel 3");
        BriefingMenu briefing = (BriefingMenu)BaseMenu.activePopupMenu;
        Assert.Equal("Level 4", briefing.caption.text);
        Assert.Equal("Bodyguard", briefing.missionCaption.text);
        Assert.StartsWith("\nCarrot squad", briefing.missionDescription.text);
        Assert.Equal(new[] { "SUNLOWER" }, briefing.missionLecturers.Where(l => l.activeSelf).Select(l => l.name));
        Assert.Equal("novelty_on_map/icons/mechanics_bodyguard", briefing.missionIcon.texture.name);

        HostGame.Run("click BriefingMenu Play", "run 4");
        Assert.Equal(3, GameLogic.levelLocationNumber);
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        // Playing with full lives spends no life, and the new game's 2 medals and 0 coins are
        // untouched.
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        Assert.Equal(2, Upgrade.GetMedals());
        Assert.Equal(0, Upgrade.GetCoins());
    }

    [Fact]
    public void WithoutLivesPlayAsksForLivesWhichMedalsOrAVideosMedalsBuy()
    {
        HostGame.NewGame("was_intro");
        // The new game's 2 medals and every life are spent, so Play must ask for lives.
        Upgrade.SpendMedals(2);
        for (int i = 0; i < CONST.MAX_LIFE_COUNT; i++)
        {
            Upgrade.SpendLife();
        }
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu PlayLevel 0", "click BriefingMenu Play");
        WaitMenu lives = Map().healthMenu;
        Assert.Same(lives, BaseMenu.activePopupMenu);
        HealthBar bar = Bar(lives);
        // No heart is red, and the no-lives sign is on.
        Assert.Equal(0, RedHearts(bar));
        Assert.True(bar.noLifes[0].activeSelf);
        // Escape closes the lives window and returns to the briefing.
        HostGame.Run("key Escape");
        Assert.IsType<BriefingMenu>(BaseMenu.activePopupMenu);

        // No medals: a video gives 10, then 2 of them fill the lives and the level starts.
        HostGame.Run("click BriefingMenu Play", "click WaitMenu OK", "click Tips Yes");
        Assert.Equal(10, Upgrade.GetMedals());
        Assert.Equal(0, Upgrade.GetLifes());
        Assert.IsType<BriefingMenu>(BaseMenu.activePopupMenu);
        HostGame.Run("click BriefingMenu Play", "click WaitMenu OK", "run 4");
        // Filling the lives cost 2 of the video's 10 medals.
        Assert.Equal(8, Upgrade.GetMedals());
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
    }

    [Fact]
    public void ALossSpendsALifeWhichComesBackOverTimeOrForMedals()
    {
        HostGame.PlayLevel(45);
        HostGame.Run("click HintMenu OK");
        // Time runs in one-second steps, for at most 150, until the result menu shows.
        for (int t = 0; t < 150 && !(BaseMenu.activeMenu is WinLoseMenu); t++)
        {
            HostGame.Run("run 1");
        }
        Assert.Equal(0, Fertilizer.GetCount());
        HostGame.Run("click WinLoseMenu OpenLevelSelect", "run 2");
        HealthBar bar = Bar(Map());
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, RedHearts(bar));
        // Right after the loss the timer counts down from 30:00.
        Assert.Matches("^(29:[0-5][0-9]|30:00)$", bar.timer.text);
        Assert.True(bar.timer.gameObject.activeSelf);

        // Each ADD_LIFE_MINUTES_COUNT brings one back.
        PassMinutes(CONST.ADD_LIFE_MINUTES_COUNT);
        // Running zero seconds lets the bar refresh without moving the clock.
        HostGame.Run("run 0");
        Assert.Equal(CONST.MAX_LIFE_COUNT, RedHearts(bar));
        Assert.Equal("MAX", bar.timer.text);
        Assert.False(bar.timer.gameObject.activeSelf);

        // The lives window fills them for 2 medals.
        Upgrade.SpendLife();
        Upgrade.SpendLife();
        // With two lives gone, OK in the lives window fills them, and the medals end at 0.
        HostGame.Run("click LevelSelectMenu ShowLifes", "click WaitMenu OK");
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
        Assert.Equal(0, Upgrade.GetMedals());
    }

    // Every plant shoots at the boss, and first aid heals the fertilizers, until the level is won.
    static void ShootAt<T>() where T : BaseEnemy
    {
        // Each round is 15 frames, for at most 240 rounds or until the level ends. At 3 or fewer
        // fertilizers powerup 2 is used; otherwise every plant is tapped and dragged onto the
        // boss's screen point, and nothing is shot while no boss exists.
        for (int t = 0; t < 240 && !GameLogic.isEnd; t++)
        {
            if (Fertilizer.GetCount() <= 3)
            {
                HostGame.Run("click GameMenu UsePowerup 2");
            }
            T boss = Object.FindObjectsOfType<T>().FirstOrDefault();
            foreach (BasePlant plant in boss == null ? new BasePlant[0] : Object.FindObjectsOfType<BasePlant>())
            {
                string at = HostGame.Screen(boss.transform.position);
                HostGame.Tap(plant.transform.position);
                // The drag is sent twice before the release, at the same boss point.
                HostGame.Run("drag " + at, "drag " + at, "release " + at);
            }
            Commands.Frames(15);
        }
        Assert.True(APvDZ_Progress.GetLevelPoints() > 0);
    }

    [Fact]
    public void WinningTheLastLevelTheFirstTimeAndThenTheKingsLevelEachShowTheFinal()
    {
        HostGame.NewGame("was_intro");
        // The index splits into location i / 30 and number i % 30, so i = 45 takes STAR_PRICE[1,
        // 15, 0]; levels 0 to 88 each get one star.
        for (int i = 0; i < 89; i++)
        {
            Pass(i, CONST.STAR_PRICE[i / 30, i % 30, 0]);
        }
        foreach (UPGRADE_ENTITY plant in new[] { UPGRADE_ENTITY.PEPPER, UPGRADE_ENTITY.CORN, UPGRADE_ENTITY.CUCUMBER, UPGRADE_ENTITY.PEAS })
        {
            // Upgraded plants, extra damage and 21 of powerup 2 are what ShootAt relies on to beat
            // the boss in time.
            Upgrade.SetValue(plant, 2);
        }
        Upgrade.AddDamage();
        Upgrade.AddSpec(2, 21);
        HostGame.Run("run 3", "click MainMenu Play");
        Assert.Equal(89, GameLogic.levelLocationNumber);
        // The King's level, index 90, stays shut until level 89 is won.
        Assert.False(Map().buttons[90].back.interactable);
        HostGame.Run("click LevelSelectMenu PlayLevel 89", "click BriefingMenu Play", "run 4", "click HintMenu OK");
        ShootAt<Zombopoleon>();
        HostGame.Run("run 8");
        Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        // NextLevel after the last map level opens the final rather than the map.
        HostGame.Run("click WinLoseMenu NextLevel", "run 1");

        CameraHorFOV final = Object.FindObjectsOfType<CameraHorFOV>().Single();
        CreditsMove credits = Object.FindObjectsOfType<CreditsMove>().Single();
        float y = credits.transform.localPosition.y;
        Assert.Equal(220f, final.skipButton.anchoredPosition.x);
        HostGame.Run("run 9");
        // The credits rise 0.4 a second, so after 9 s they are 3.6 higher, compared to two
        // decimals.
        Assert.Equal(y + 0.4f * 9, credits.transform.localPosition.y, 2);
        Assert.True(final.skipButton.anchoredPosition.x < 0f);
        HostGame.Run("click CameraHorFOV Load", "run 3");
        // After the final, the menus start at index 1, the main menu.
        Assert.Equal(1, MenuController.startMenuIndex);
        Assert.IsType<MainMenu>(BaseMenu.activeMenu);

        // The King's level, alone in the special location, opens after the last one; its win goes straight to the final.
        HostGame.Run("click MainMenu Play", "run 3");
        Assert.True(Map().buttons[90].back.interactable);
        HostGame.Run("click LevelSelectMenu PlayLevel 90", "click BriefingMenu Play", "run 4", "click HintMenu OK");
        Assert.Equal(BOSS_TYPE.KING, GameLogic.bossType);
        ShootAt<KingBoss>();
        HostGame.Run("run 5");
        Assert.Single(Object.FindObjectsOfType<CreditsMove>());
        HostGame.Run("run 9", "click CameraHorFOV Load", "run 3", "click MainMenu Play");
        // Button 90 shows the stars that progress holds for location 3, number 0.
        Assert.Equal(APvDZ_Progress.GetLevelStars(3, 0), Stars(Map().buttons[90]));
        Assert.True(APvDZ_Progress.GetLevelPoints(3, 0) > 0);
    }
}
