/*
 * Plays levels through the host and checks what follows them: the win screen with points, stars
 * and doubled coins, offers after two losses or three wins, the trial upgrade bought for good, the
 * rating request, and a new achievement's window. It also covers texts in the device's language,
 * the pause menu's sound switch, the Android build tool rewriting its two files, and the display
 * helpers' meshes. PlayToTheEnd steps the level in 0.2 s slices and either calls Shoot each step
 * to win or lets the zombies through to lose. Coins come from WatchCoinVideos in the shop, and
 * PlayLevel's callback does its shop and menu work from the main menu first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// After a level (result, offers, temporary upgrade, rating), achievements, texts and sound, the build tool and the
// display helpers, through the host's scenes.
public class MetaTests
{
    static T Find<T>() where T : Object
    {
        // Returns null when the scene has none, and the first one found when it has several.
        return Object.FindObjectsOfType<T>().FirstOrDefault();
    }

    // As a player: each ready plant shoots at the zombie nearest the garden.
    static void Shoot()
    {
        // Only plants in the IDLE phase shoot, and pumpkins are left out.
        foreach (BasePlant plant in Object.FindObjectsOfType<BasePlant>().Where(p => p.phase == PLANT_PHASE.IDLE && !(p is Pumpkin)))
        {
            // The target must have x below 9 and lie more than 1 to the right of the plant; the
            // nearest by x wins. For a plant at x 2 with zombies at 2.5, 4 and 7, the one at 4 is
            // chosen.
            BaseEnemy enemy = Object.FindObjectsOfType<BaseEnemy>().Where(e => e.transform.position.x < 9 && e.transform.position.x > plant.transform.position.x + 1).OrderBy(e => e.transform.position.x).FirstOrDefault();
            if (enemy != null)
            {
                string at = HostGame.Screen(enemy.transform.position);
                HostGame.Run("tap " + HostGame.Screen(plant.transform.position), "drag " + at, "release " + at);
            }
        }
    }

    // Plays the open level until its result shows, closing hints and the trial upgrade; shooting wins it, else the
    // zombies eat the garden.
    static void PlayToTheEnd(bool shooting)
    {
        // The loop runs at most 3000 steps of 0.2 s, stopping at the result menu or at a new
        // achievement's window.
        for (int i = 0; i < 3000 && !(BaseMenu.activeMenu is WinLoseMenu || BaseMenu.activePopupMenu is AchievementsNewWindow); i++)
        {
            if (BaseMenu.activePopupMenu is HintMenu || BaseMenu.activePopupMenu is TempUpgradeMenu)
            {
                // The popup is closed through its class name, which is the name the click command
                // takes.
                HostGame.Run("click " + BaseMenu.activePopupMenu.GetType().Name + " OK");
            }
            // Shooting stops once the level has ended.
            if (shooting && !GameLogic.isEnd)
            {
                Shoot();
            }
            HostGame.Run("run 0.2");
        }
    }

    // Coins from the ad SDK's rewarded video in the shop's coins tab, 5000 a video.
    static void WatchCoinVideos(int count)
    {
        HostGame.Run("click MainMenu OpenShop", "click ShopMenu OpenTab 2");
        for (int i = 0; i < count; i++)
        {
            // Each video is followed by one second of running before the next.
            HostGame.Run("click Dx_shopVideoItemCtrl OnVideoAddCoin", "run 1");
        }
    }

    static float[] Fills(Image[] images)
    {
        return images.Select(i => i.fillAmount).ToArray();
    }

    [Fact]
    public void AWinShowsPointsStarsDoubledCoinsAndTheRecordStamp()
    {
        // The coins are counted after the doubling is bought, so the difference afterwards is only
        // what the level paid.
        int coins = 0;
        HostGame.PlayLevel(0, () =>
        {
            HostGame.Run("click MainMenu OpenShop", "click ShopMenu OpenTab 2", "click Dx_shopVideoItemCtrl OnVideoDoubleCoin", "run 1", "click ShopMenu ClickBackButton");
            Assert.True(Upgrade.doubleCoins);
            coins = Upgrade.GetCoins();
        }, "points_0_0"); // level 1 was won before with 1 point
        PlayToTheEnd(true);

        WinLoseMenu menu = Find<WinLoseMenu>();
        int points = APvDZ_Progress.GetLevelPoints(0, 0);
        int won = Upgrade.GetCoins() - coins;
        // A replay's coins for the level and each fertilizer's health left (1..6), twice.
        Assert.Contains(won, Enumerable.Range(1, 6).Select(health => 2 * (CONST.COINS_LEVEL_ANOTHER[0] + health * CONST.COINS_FERTILIZER_ANOTHER[0])));
        // The coins count up to half, then the x2 sign shows and they count on to all.
        int shown = 0;
        // The menu is stepped frame by frame, keeping the last count shown before the x2 sign
        // appears.
        while (!menu.doubleCoinsAnim.gameObject.activeSelf)
        {
            shown = int.Parse(menu.coinsCount.text);
            Commands.Frames(1);
        }
        // The count stops within 2 below half; a win of 50 coins, for example, stops between 23
        // and 25.
        Assert.InRange(shown, won / 2 - 2, won / 2);
        // 120 more frames let the count finish.
        Commands.Frames(120);
        Assert.Equal(points.ToString(), menu.pointsCount.text);
        Assert.Equal(won.ToString(), menu.coinsCount.text);
        Assert.Equal(Color.white, menu.newHighScore.color);
        // Every star filled to 1 is one the level stored.
        Assert.Equal(APvDZ_Progress.GetLevelStars(0, 0), Fills(menu.stars).Count(f => f >= 1));

        // Back from the shop the stars show the points' share of each star.
        HostGame.Run("click WinLoseMenu OpenShop", "click ShopMenu ClickBackButton");
        Assert.Same(menu, BaseMenu.activeMenu);
        float[] expected = new float[3];
        for (int i = 0; i < 3; i++)
        {
            // Star i spans from the previous star's price (0 for the first) to its own, and its
            // fill is the clamped share of that span. With prices of 100, 200 and 300, 250 points
            // give 1, 1 and 0.5.
            int from = i == 0 ? 0 : CONST.STAR_PRICE[0, 0, i - 1];
            expected[i] = Mathf.Clamp01((points - from) / (float)(CONST.STAR_PRICE[0, 0, i] - from));
        }
        // At least one star must be partly filled, so that the shares are really checked.
        Assert.Contains(expected, f => f > 0 && f < 1);
        Assert.Equal(expected, Fills(menu.stars));
    }

    [Fact]
    public void AfterTwoLossesRestartingOffersTheLevelsPlantThenRestartsTheLevel()
    {
        // Level 11 passed, one loss before; level 3 has sunflower and tomato.
        HostGame.PlayLevel(2, "points_0_1", "points_0_10", "_LoseCount_");
        PlayToTheEnd(false);
        // This loss is the second.
        Assert.Equal(2, WinLoseMenu.loseCount);
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());

        HostGame.Run("click WinLoseMenu RestartLevel False");
        WaitMenu proposal = Find<WinLoseMenu>().proposalMenu;
        Assert.Same(proposal, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.WIN_LOSE_LOSE_HEADER), proposal.caption.text);
        Assert.Equal("Get Tomato: upgrade 1 in the shop and try again!", proposal.description.text);
        Assert.Same(Find<WinLoseMenu>().proposalSprites[(int)SHOP_ITEM.TOMATO_1], proposal.camoline.sprite);
        // Showing the offer resets the loss count.
        Assert.Equal(0, WinLoseMenu.loseCount);

        // Cancel declines the offer and restarts the same level without spending another life.
        HostGame.Run("click WaitMenu Cancel", "run 1");
        Assert.True(GameLogic.isStartingLevel);
        Assert.Equal(2, GameLogic.levelLocationNumber);
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
    }

    [Fact]
    public void AfterThreeWinsTheNextLevelOffersAPowerupAndTheShopOpensAtIt()
    {
        HostGame.PlayLevel(0, () =>
        {
            // Two wins are preset, so this one is the third.
            PlayerPrefs.SetInt("_WinCount_", 2);
            // One video pays for powerup 2, while slot 1's stock stays at 0.
            WatchCoinVideos(1);
            HostGame.Run("click ShopMenu OpenTab 1", "click ShopMenu BuyPowerup 2", "click SuccessMenu OK", "click ShopMenu ClickBackButton");
            Assert.Equal(0, Upgrade.GetSpec(1));
        }, "points_0_10", "points_0_12"); // the freeze is in the shop from level 13
        PlayToTheEnd(true);

        WinLoseMenu menu = Find<WinLoseMenu>();
        HostGame.Run("click WinLoseMenu NextLevel");
        Assert.Same(menu.proposalMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.SHOP_TIME_HEADER), menu.proposalMenu.caption.text);
        Assert.Equal("The next level is tougher. Get Freeze in the shop!", menu.proposalMenu.description.text);
        // Showing the offer resets the win count.
        Assert.Equal(0, WinLoseMenu.winCount);

        HostGame.Run("click WaitMenu OK");
        ShopMenu shop = menu.shopMenu;
        Assert.Same(shop, BaseMenu.activeMenu);
        Assert.True(shop.shopPowerupsTab.gameObject.activeSelf);
        // Of the seven powerup slots, only slot 2 shows its first toDisable object.
        Assert.Equal(new[] { false, false, true, false, false, false, false }, shop.shopPowerupsTab.slots.Select(s => s.toDisable[0].activeSelf));
        // The powerups' scroll opens at the top.
        Assert.Equal(1f, shop.scrollRects[1].verticalNormalizedPosition);
        HostGame.Run("click ShopMenu ClickBackButton");
        Assert.Same(menu, BaseMenu.activeMenu);
    }

    [Fact]
    public void TheTrialUpgradeIsOfferedForGoodAfterTheLevel()
    {
        HostGame.PlayLevel(21, () => // the pumpkin's trial level
        {
            // Three videos give the coins needed to buy the upgrade for good after the level.
            WatchCoinVideos(3);
            HostGame.Run("click ShopMenu ClickBackButton");
        }, "points_0_20");
        // The trial window shows once TEMP_UPGRADE_TIME has passed.
        HostGame.Run("click HintMenu OK", "run " + (CONST.TEMP_UPGRADE_TIME + 1));
        Assert.IsType<TempUpgradeMenu>(BaseMenu.activePopupMenu);
        Assert.Equal(UPGRADE_ENTITY.PUMPKIN, Upgrade.tempUpgrade);
        Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.TOMATO));
        // During the trial the pumpkin stands at 2 and the tomato at 0.
        Assert.Equal(2, Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN));
        PlayToTheEnd(false);
        // After the level the trial ends: tempUpgrade goes back to ALL and the pumpkin to 0.
        Assert.Equal(UPGRADE_ENTITY.ALL, Upgrade.tempUpgrade);
        Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN));

        HostGame.Run("click WinLoseMenu NextLevel");
        TempUpgradeMenu offer = Find<TempUpgradeMenu>();
        // The price adds PRICE_PLANT at the pumpkin's index and at 8 beyond it, and the offer
        // shows only that number.
        int price = CONST.PRICE_PLANT[(int)UPGRADE_ENTITY.PUMPKIN] + CONST.PRICE_PLANT[8 + (int)UPGRADE_ENTITY.PUMPKIN];
        Assert.Equal(price.ToString(), offer.description.text);
        int coins = Upgrade.GetCoins();
        HostGame.Run("click TempUpgradeMenu OK");
        Assert.Equal(coins - price, Upgrade.GetCoins());
        Assert.Equal(2, Upgrade.GetValue(UPGRADE_ENTITY.PUMPKIN));
        SuccessMenu success = Find<SuccessMenu>();
        Assert.Same(success, BaseMenu.activePopupMenu);
        Assert.Equal("Pumpkin: upgrade 2", success.caption.text);
        HostGame.Run("click SuccessMenu OK", "run 2");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
    }

    [Fact]
    public void WinningLevel5AsksForARatingThatOpensTheStorePage()
    {
        // The preset passes level 4, so index 4 (level 5) can be played.
        HostGame.PlayLevel(4, "points_0_3");
        PlayToTheEnd(true);
        // Six seconds let the rating dialog come up after the win.
        HostGame.Run("run 6");
        string[] rate = LocalizedTexts.GetValue(TEXT_ID.RATE_US).Split('\n');
        // The dialog shows the first two lines of RATE_US.
        Assert.Equal(rate[0] + "\n" + rate[1], Tips.Instance.dialog);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            HostGame.Run("click Tips Yes");
        }
        finally
        {
            Console.SetOut(console);
        }
        // Yes logs the opening of the review link.
        Assert.Contains("OpenURL: " + APvDZ_Platform.review_link, log.ToString());
        Assert.False(Review_APvDZ.MustShow(14)); // rated: not asked again at level 15
    }

    [Fact]
    public void AchievementsShowTheirProgressAndANewOneOpensItsWindowAfterTheLevel()
    {
        string[] text = AchievementDesc.list[(int)ACHIEVEMENT.POLKAN].description[0].Split('\n');
        HostGame.PlayLevel(0, () =>
        {
            // Twelve videos pay for BuyPlant 7, which completes the plants.
            WatchCoinVideos(12);
            // All plants at their best: Polkan is done, and new.
            HostGame.Run("click ShopMenu OpenTab 0", "click ShopMenu BuyPlant 7", "click SuccessMenu OK", "click ShopMenu ClickBackButton", "click MainMenu OpenAchievements");
            Assert.Equal(new List<int> { (int)ACHIEVEMENT.POLKAN }, APvDZ_Progress.newAchievements);
            AchievementsTab tab = Find<AchievementsMenu>().achievementsTab;
            AchievementsSlot polkan = tab.slots[(int)ACHIEVEMENT.POLKAN];
            Assert.Equal(text[0], polkan.caption.text);
            Assert.Equal(new[] { text[3], text[4] }, polkan.description.Select(d => d.text));
            // From icon 1 on, a done achievement shows only the third.
            Assert.Equal(new[] { false, false, true }, polkan.icons.Skip(1).Select(i => i.gameObject.activeSelf));
            // The others are still to do: locked texts, their progress bar empty.
            AchievementsSlot other = tab.slots[(int)ACHIEVEMENT.FIREWORK];
            string[] otherText = AchievementDesc.list[(int)ACHIEVEMENT.FIREWORK].description[0].Split('\n');
            Assert.Equal(otherText[0], other.caption.text);
            Assert.Equal(new[] { otherText[1], otherText[2] }, other.description.Select(d => d.text));
            Assert.Equal(new[] { true, true, false }, other.icons.Skip(1).Select(i => i.gameObject.activeSelf));
            // An empty bar has its first icon at fill 0 and its second at 1.
            Assert.Equal(new[] { 0f, 1f }, new[] { other.icons[1].fillAmount, other.icons[2].fillAmount });

            HostGame.Run("click AchievementsMenu ClickBackButton");
        });
        PlayToTheEnd(true);
        AchievementsNewWindow window = Find<AchievementsNewWindow>();
        Assert.Same(window, BaseMenu.activePopupMenu);
        Assert.Equal(text[0], window.caption.text);
        Assert.Equal(text[3] + "\n" + text[4], window.description.text);
        Assert.Same(window.achievementSprites[(int)ACHIEVEMENT.POLKAN], window.icon.sprite);
        // Sharing needs the network, which the device lacks here.
        HostGame.Run("click AchievementsNewWindow PostTwitter");
        Assert.Same(window.waitMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), window.waitMenu.description.text);
        HostGame.Run("click WaitMenu Cancel", "click AchievementsNewWindow ClickBackButton");
        Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        // Closing the window clears the list of new achievements.
        Assert.Empty(APvDZ_Progress.newAchievements);
    }

    static string TextsTxt(TEXT_ID id)
    {
        // Each line of Texts.txt is the id, a tab and its value, and a literal backslash-n in the
        // value becomes a line break.
        string line = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Texts.txt")).First(l => l.StartsWith(id + "\t"));
        return line.Substring(line.IndexOf('\t') + 1).Replace("\\n", "\n");
    }

    [Fact]
    public void MenusTakeTheirTextsInTheDevicesLanguageWithEnglishForTheRest()
    {
        // LANG gives the device language; the finally block resets both it and the game's language
        // to English.
        Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
        try
        {
            HostGame.NewGame("was_intro");
            Assert.Equal(LANGUAGE.GERMAN, Localization_APvDZ.language);
            HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu PlayLevel 0");
            BriefingMenu briefing = Find<BriefingMenu>();
            // The caption is the header from Texts.txt plus the level's number.
            Assert.Equal(TextsTxt(TEXT_ID.WIN_LOSE_HEADER) + "1", briefing.caption.text);
            // The briefings have German texts; Texts.txt has English only, for every language.
            Lecture lecture = AllBriefing.list[0, 0].lectures[0];
            Assert.Equal(lecture.text, briefing.missionDescription.text);
            // Switching the language changes the text at once, so the briefing reads its text per
            // language.
            Localization_APvDZ.language = LANGUAGE.ENGLISH;
            Assert.NotEqual(lecture.text, briefing.missionDescription.text);
            Localization_APvDZ.language = LANGUAGE.GERMAN;

            HostGame.Run("click BriefingMenu Play", "run 4", "click HintMenu OK", "key Escape", "run 0.1");
            PauseMenu pause = Find<PauseMenu>();
            HostGame.Run("click PauseMenu Restart");
            Assert.Equal(TextsTxt(TEXT_ID.WIN_LOSE_HEADER) + "1", pause.mission.text);
            Assert.Equal(TextsTxt(TEXT_ID.POPUP_RESTART_HEADER), pause.restartExitMenu.caption.text);
            Assert.Equal(TextsTxt(TEXT_ID.POPUP_RESTART), pause.restartExitMenu.description.text);
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            Localization_APvDZ.language = LANGUAGE.ENGLISH;
        }
    }

    [Fact]
    public void TheSoundSwitchOfThePauseMenuSilencesTheGameAndIsKept()
    {
        HostGame.PlayLevel(0);
        HostGame.Run("click HintMenu OK", "key Escape", "run 0.1");
        PauseMenu pause = Find<PauseMenu>();
        Assert.True(pause.toggleSoundButton.isOn);
        // The switch turns the sound off, and Resume returns to play.
        HostGame.Run("click PauseMenu ToggleSound False", "click PauseMenu Resume");
        Assert.False(SoundMusic.isOnSound);
        Assert.Equal(0f, AudioListener.volume);

        // The setting survives the host restart.
        HostGame.Restart();
        Assert.False(SoundMusic.isOnSound);
        Assert.Equal(0f, AudioListener.volume);
        HostGame.Run("key Escape", "click PauseMenu OpenLevelSelect", "click WaitMenu OK", "run 1");
        HostGame.Run("click LevelSelectMenu PlayLevel 0", "click BriefingMenu Play", "run 4", "click HintMenu OK", "key Escape", "run 0.1");
        Assert.False(Find<PauseMenu>().toggleSoundButton.isOn);
        HostGame.Run("click PauseMenu ToggleSound True");
        Assert.True(SoundMusic.isOnSound);
        // Turning the sound back on restores the listener's volume to 1.
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void TheBuildToolRewritesTheManifestAndTheProjectSettings()
    {
        // A folder with a unique name keeps runs from touching one another.
        string folder = Path.Combine(Path.GetTempPath(), "apvdz-build-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string current = Environment.CurrentDirectory;
        // The tool's paths are relative to the current directory, which is restored in finally.
        Environment.CurrentDirectory = folder;
        // The tool's own paths (Windows separators); on this system they name files beside the folder.
        string manifest = folder + "\\Assets\\Plugins\\Android\\AndroidManifest.xml";
        string settings = folder + "\\ProjectSettings\\ProjectSettings.asset";
        try
        {
            File.WriteAllLines(manifest, new[]
            {
                "<manifest>",
                "  <activity android:name=\"Main\" android:screenOrientation=\"portrait\" />",
                "  <meta-data android:name=\"Package_Name\" android:value=\"old.package\" />",
                "  <meta-data android:name=\"UMENG_APPKEY\" android:value=\"oldkey\" />",
                "</manifest>"
            });
            File.WriteAllLines(settings, new[]
            {
                "PlayerSettings:",
                "  companyName: DefaultCompany",
                "  productName: Old",
                "  bundleVersion: 0.9",
                "  AndroidBundleVersionCode: 7",
                "  applicationIdentifier:",
                "    Android: com.old.app",
                "    Standalone: com.old.app",
                "  scriptingBackend:",
                "    Android: 1"
            });
            AndroidMainfestScript tool = new AndroidMainfestScript();
            // The package name and key are written into the manifest's meta-data, and the activity
            // is turned to landscape.
            tool.init_pkg_value(tool.chinese_packageName, tool.chinese_umentKey);
            // The product, company and package go into the settings: only the Android identifier
            // changes, Standalone keeps its value, and the version is set to 1.0 with code 1.
            tool.init_pkg_value1(tool.chinese_productName, tool.companeName, tool.chinese_packageName);

            Assert.Equal(new[]
            {
                "<manifest>",
                "  <activity android:name=\"Main\" android:screenOrientation=\"landscape\" />",
                "  <meta-data android:name=\"Package_Name\" android:value=\"com.test.zwndjsw\" />",
                "  <meta-data android:name=\"UMENG_APPKEY\" android:value=\"aaaaaaaaaaa\" />",
                "</manifest>"
            }, File.ReadAllLines(manifest));
            Assert.Equal(new[]
            {
                "PlayerSettings:",
                "  companyName: aaaaaaaaaaa",
                "  productName: 植物怒怼僵尸王",
                "  bundleVersion: 1.0",
                "  AndroidBundleVersionCode: 1",
                "  applicationIdentifier:",
                "    Android: com.test.zwndjsw",
                "    Standalone: com.old.app",
                "  scriptingBackend:",
                "    Android: 1"
            }, File.ReadAllLines(settings));
        }
        finally
        {
            Environment.CurrentDirectory = current;
            // The two files sit beside the folder rather than in it, so they are deleted one by
            // one before the folder goes.
            File.Delete(manifest);
            File.Delete(settings);
            Directory.Delete(folder, true);
        }
    }

    // What Unity's UI and mesh updates ask of the helpers, on the objects of the host's scenes.
    [Fact]
    public void TheDisplayHelpersComputeTheirMeshesAndSizes()
    {
        HostGame.PlayLevel(0, () =>
        {
            // The main menu's title: each vertex of its glyph quads coloured from the bottom colour up to the top one.
            Gradient gradient = Find<Gradient>();
            VertexHelper vertices = new VertexHelper();
            // The vertices form two quads, one from y 0 to 10 and one from 10 to 20, with x
            // alternating between 0 and 8.
            float[] ys = { 0, 0, 10, 10, 10, 10, 20, 20 };
            for (int i = 0; i < ys.Length; i++)
            {
                vertices.AddVert(new UIVertex { position = new Vector3(i % 2 * 8, ys[i]) });
            }
            for (int quad = 0; quad < 8; quad += 4)
            {
                // Each quad is split into two triangles sharing the diagonal from quad to quad +
                // 3.
                vertices.AddTriangle(quad, quad + 1, quad + 3);
                vertices.AddTriangle(quad, quad + 3, quad + 2);
            }
            gradient.ModifyMesh(vertices);
            UIVertex v = new UIVertex();
            for (int i = 0; i < ys.Length; i++)
            {
                vertices.PopulateUIVertex(ref v, i);
                // Each colour is lerped by y over the full height of 20, so the two vertices at y
                // 10 get the colour halfway between.
                Assert.Equal(Color32.Lerp(gradient.bottomColor, gradient.topColor, ys[i] / 20), v.color);
            }

            // A message window of 400x200: its sliced frame's border at pixelsPerUnitMul scale.
            ImagePPU window = Find<MainMenu>().waitMenu.popupScale[0].GetComponent<ImagePPU>();
            window.rectTransform.sizeDelta = new Vector2(400, 200);
            // The sprite is 64 by 64 at 100 pixels a unit, with a border of 10 on each side.
            window.sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100, 0, SpriteMeshType.FullRect, new Vector4(10, 10, 10, 10));
            List<UIVertex> vbo = new List<UIVertex>();
            typeof(ImagePPU).GetMethod("OnFillVBO", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { vbo });
            // Nine slices of four vertices each make 36.
            Assert.Equal(36, vbo.Count);
            // The border lies 20 units in from each edge on both axes.
            Assert.Equal(new[] { -200f, -180f, 180f, 200f }, vbo.Select(x => x.position.x).Distinct().OrderBy(x => x));
            Assert.Equal(new[] { -100f, -80f, 80f, 100f }, vbo.Select(x => x.position.y).Distinct().OrderBy(y => y));
        });

        // The sunflower's reload circle, paused during the reload after its six seeds: filled from the top by what is left.
        HostGame.Run("click HintMenu OK");
        SunflowerAG sunflower = Find<SunflowerAG>();
        // The sunflower is tapped while it is idle, for at most 200 steps, until it reaches its
        // reload.
        for (int i = 0; i < 200 && sunflower.phase < PLANT_PHASE.RELOAD_START; i++)
        {
            HostGame.Run(sunflower.phase == PLANT_PHASE.IDLE ? "tap 1100 400" : "run 0.2");
        }
        // One second into the reload the game is paused, so the fill stays put.
        HostGame.Run("run 1", "key Escape", "run 0.1");
        CircleFillMesh circle = sunflower.ammoInfo.reload;
        float fill = circle.fill;
        Assert.InRange(fill, 0.01f, 0.99f);
        Mesh mesh = circle.GetComponent<MeshFilter>().mesh;
        // Vertex 8 is the fill's edge point, on the square whose half-size is 0.5.
        Vector3 edge = mesh.vertices[8];
        Assert.Equal(0.5f, Mathf.Max(Mathf.Abs(edge.x), Mathf.Abs(edge.y)), 4);
        // The angle is atan2(-x, y) turned into a fraction of a turn and wrapped into 0 to 1, so a
        // point at (-0.5, 0) gives 0.25.
        Assert.Equal(fill, (Math.Atan2(-edge.x, edge.y) / (2 * Math.PI) + 1) % 1, 4);
        for (int corner = 0; corner < 4; corner++)
        {
            // Corner k takes the active colour once the fill passes 0.125 + 0.25k; a fill of 0.4,
            // for example, lights corners 0 and 1.
            Assert.Equal(fill > 0.125f + 0.25f * corner ? circle.activeColor : circle.inactiveColor, mesh.colors[3 + corner]);
        }
    }
}
