/*
 * Drives the game through HostGame commands ("run" seconds, "click Menu Method args", "press
 * Name") to check the shop tabs, coin purchases, store purchases, the ad SDK's videos, banners and
 * interstitials, free coins and hot deals. Store.answerPaid decides whether a store purchase
 * succeeds; Paid turns it on for one command. Log captures the console so that logged SDK calls
 * can be matched. Tests set up a player through the prefs keys passed to NewGame and read the
 * results back from Upgrade, Discount and menu fields, often after Restart to prove they were
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The shop, the store, the ad SDK's videos, banners and interstitials, free coins and hot deals, as the host runs them.
public class ShopTests
{
    /// <summary>
    /// Returns the first line of a ShopDesc item's description in the current language. The item
    /// numbers used by the tests (0, 14, 21, 31) are the first slots of the plant, powerup, coin
    /// and medal tabs, and 35 is double coins.
    /// </summary>
    static string Caption(int item)
    {
        return ShopDesc.list[item].description[(int)Localization_APvDZ.language].Split('\n')[0];
    }

    // A returning player's map with the shop open at a tab.
    static ShopMenu OpenShop(int tab, params string[] prefs)
    {
        // "was_intro" comes first so the game opens as it would for a returning player. "run 3"
        // lets the splash give way to the main menu before Play is clicked.
        HostGame.NewGame(new[] { "was_intro" }.Concat(prefs).ToArray());
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu OpenShop " + tab);
        // Assert.IsType both checks the menu type and returns the menu already cast.
        return Assert.IsType<ShopMenu>(BaseMenu.activeMenu);
    }

    // The store answers paid for this one command only.
    static void Paid(string command)
    {
        // answerPaid is static, so the finally block matters: without it, a command that throws
        // would leave later purchases, even in other tests, answered as paid.
        Store.answerPaid = true;
        try
        {
            HostGame.Run(command);
        }
        finally
        {
            Store.answerPaid = false;
        }
    }

    // What the game printed (the ad SDK stand-in logs each call) while the commands ran.
    static string Log(params string[] commands)
    {
        // Console.Out is put back in finally so that output from other tests still reaches the
        // real console.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            HostGame.Run(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>
    /// A failed store request shows the wait popup with the PROC_REQUEST_FAIL text and no OK
    /// button, so Cancel is the way out.
    /// </summary>
    static void AssertFailureShown(WaitMenu wait)
    {
        Assert.Same(wait, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL), wait.description.text);
        Assert.False(wait.okButton.activeSelf);
    }

    [Fact]
    public void TheTabsShowTheShopsItemsWithTheirPricesAndTexts()
    {
        ShopMenu shop = OpenShop(0);
        ShopPlantsSlot sunflower = shop.shopPlantsTab.slots[0];
        Assert.Equal(Caption(0), sunflower.caption.text);
        Assert.Equal(CONST.PRICE_PLANT[0].ToString(), sunflower.price.text);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", "1"), sunflower.description[0].text);
        // At the start the sunflower slot is locked and shows the level it becomes available from,
        // with "#" replaced by 1.
        Assert.False(sunflower.GetComponent<ButtonOnlyLeft>().interactable);

        HostGame.Run("click ShopMenu OpenTab 1");
        Assert.False(shop.shopPlantsTab.gameObject.activeSelf);
        Assert.Equal(Caption(14), shop.shopPowerupsTab.slots[0].caption.text);
        Assert.Equal(CONST.PRICE_SPEC[0].ToString(), shop.shopPowerupsTab.slots[0].price.text);
        HostGame.Run("click ShopMenu OpenTab 2");
        Assert.Equal(Caption(21), shop.shopCoinsTab.slots[0].caption.text);
        // The sixth coin slot is hidden for this player.
        Assert.False(shop.shopCoinsTab.slots[5].gameObject.activeSelf);
        HostGame.Run("click ShopMenu OpenTab 3");
        Assert.Equal(Caption(31), shop.shopMedalsTab.slots[0].caption.text);
        HostGame.Run("click ShopMenu OpenTab 5");
        Assert.True(shop.shopSalesTab.gameObject.activeInHierarchy);
        Assert.Equal("1", shop.saleCount.text); // double coins
    }

    [Fact]
    public void APlantUpgradeCostsItsPriceAndIsKept()
    {
        HostGame.PlayLevel(0); // level 1 brings the sunflower
        // The hint is closed and the shop is reached through the pause menu. With 0 coins the
        // purchase is refused, and a video offer opens instead.
        HostGame.Run("click HintMenu OK", "click GameMenu Pause", "click PauseMenu OpenShop", "click ShopMenu BuyPlant 0");
        ShopMenu shop = Assert.IsType<ShopMenu>(BaseMenu.activeMenu);
        Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        Assert.NotNull(Tips.Instance.dialog); // short of coins: a video for 5000
        // Accepting the offer pays 5000 coins.
        Tips.Instance.Yes();
        Assert.Equal(5000, Upgrade.GetCoins());

        HostGame.Run("click ShopMenu BuyPlant 0");
        Assert.Equal(5000 - CONST.PRICE_PLANT[0], Upgrade.GetCoins());
        Assert.Equal(1, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        Assert.Same(shop.successMenu, BaseMenu.activePopupMenu);
        Assert.Equal(Caption(0), shop.successMenu.caption.text);
        // After the purchase, slot 0 offers the next upgrade of the sunflower, Caption(1), at
        // PRICE_PLANT[8].
        Assert.Equal(Caption(1), shop.shopPlantsTab.slots[0].caption.text);
        Assert.Equal(CONST.PRICE_PLANT[8].ToString(), shop.shopPlantsTab.slots[0].price.text);
        HostGame.Restart();
        Assert.Equal(1, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        Assert.Equal(5000 - CONST.PRICE_PLANT[0], Upgrade.GetCoins());
    }

    [Fact]
    public void TheCompleteSetAndTheExtraDamageCostTheirPrices()
    {
        ShopMenu shop = OpenShop(2, "points_0_2"); // level 3 passed: the complete set is on offer
        // Sixteen coin videos at 5000 each give the 80000 coins that the later balance check
        // starts from.
        for (int i = 0; i < 16; i++)
        {
            HostGame.Run("click Dx_shopVideoItemCtrl OnVideoAddCoin");
        }
        HostGame.Run("click ShopMenu OpenTab 0");
        ShopPlantsSlot[] slots = shop.shopPlantsTab.slots;
        Assert.True(slots[7].GetComponent<ButtonOnlyLeft>().interactable && slots[8].GetComponent<ButtonOnlyLeft>().interactable);

        // Each purchase is followed by SuccessMenu OK to close the popup, and the tab is reopened
        // to refresh the slots' sold-out marks.
        HostGame.Run("click ShopMenu BuyPlant 8", "click SuccessMenu OK", "click ShopMenu BuyPlant 7", "click SuccessMenu OK", "click ShopMenu OpenTab 0");
        Assert.Equal(80000 - CONST.PRICE_PLANT[15] - CONST.PRICE_PLANT[7], Upgrade.GetCoins());
        Assert.True(slots[7].soldOut.gameObject.activeSelf && slots[8].soldOut.gameObject.activeSelf);
        // Buying both items completes the POLKAN achievement.
        Assert.Equal(100, APvDZ_Progress.GetAchievementProgress((int)ACHIEVEMENT.POLKAN));
        HostGame.Restart();
        Assert.True(Upgrade.IsAddDamage());
        // After the restart, every plant in ShopPlantsTab.adapter is at upgrade value 2.
        Assert.All(ShopPlantsTab.adapter, plant => Assert.Equal(2, Upgrade.GetValue(plant)));
    }

    [Fact]
    public void APowerupPackAddsItsPowerupsForItsPrice()
    {
        ShopMenu shop = OpenShop(2, "points_0_16"); // level 17 passed: first aid is on sale
        HostGame.Run("click Dx_shopVideoItemCtrl OnVideoAddCoin", "click ShopMenu OpenTab 1");
        Assert.True(shop.shopPowerupsTab.slots[1].GetComponent<ButtonOnlyLeft>().interactable);
        // First aid is read before the purchase so the check after the restart is an increase by
        // POWERUP_ADD_COUNT[15], not a fixed total.
        int firstAid = Upgrade.GetSpec(2);

        HostGame.Run("click ShopMenu BuyPowerup 1");
        Assert.Equal(5000 - CONST.PRICE_SPEC[1], Upgrade.GetCoins());
        Assert.Equal(Caption(15), shop.successMenu.caption.text);
        HostGame.Restart();
        Assert.Equal(firstAid + CONST.POWERUP_ADD_COUNT[2 * 7 + 1], Upgrade.GetSpec(2));
    }

    [Fact]
    public void UnpaidStorePurchasesShowTheFailureAndChangeNothing()
    {
        ShopMenu shop = OpenShop(2);
        // With answerPaid off, each of the four store actions shows the failure popup. Cancel
        // closes it before the next action.
        foreach (string buy in new[] { "BuyCoins 0", "BuyMedals 2", "BuyDoubleCoins", "Restore" })
        {
            HostGame.Run("click ShopMenu " + buy);
            AssertFailureShown(shop.waitMenu);
            HostGame.Run("click WaitMenu Cancel");
        }
        // 0 coins and 2 medals are the starting values, so nothing was granted.
        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(2, Upgrade.GetMedals());
        Assert.False(Upgrade.doubleCoins);
    }

    [Fact]
    public void PaidStorePurchasesGiveWhatWasBought()
    {
        ShopMenu shop = OpenShop(2);
        // Starting from 0 coins, coin pack 1 adds exactly PRICE_COINS[1]. Medal pack 0 adds
        // MEDAL_PRICE[0] to the 2 medals a new player starts with.
        Paid("click ShopMenu BuyCoins 1");
        Assert.Equal(CONST.PRICE_COINS[1], Upgrade.GetCoins());
        Assert.Equal(Caption(22), shop.successMenu.caption.text);
        HostGame.Run("click SuccessMenu OK");
        Paid("click ShopMenu BuyMedals 0");
        Assert.Equal(2 + CONST.MEDAL_PRICE[0], Upgrade.GetMedals());
        HostGame.Run("click SuccessMenu OK");
        Paid("click ShopMenu BuyDoubleCoins");
        Assert.Equal(Caption(35), shop.successMenu.caption.text);
        HostGame.Restart();
        Assert.True(Upgrade.doubleCoins);
    }

    [Fact]
    public void ResetProgressStartsTheStoreAfresh()
    {
        ShopMenu shop = OpenShop(2);
        // Coins, medals and double coins are all gained first, so the reset has something to undo.
        HostGame.Run("click Dx_shopVideoItemCtrl OnVideoAddCoin", "click Dx_shopVideoItemCtrl OnVideoAddDemal",
            "click Dx_shopVideoItemCtrl OnVideoDoubleCoin", "click ShopMenu ResetProgress", "click ShopMenu OpenTab 0");
        // The reset also removes "was_intro".
        Assert.False(PlayerPrefs.HasKey("was_intro"));
        for (int run = 0; run < 2; run++) // now, and in the next run of the game
        {
            Assert.Equal(0, Upgrade.GetCoins());
            Assert.Equal(2, Upgrade.GetMedals());
            Assert.False(Upgrade.doubleCoins);
            Assert.Equal(-1, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
            Assert.Equal(-1, Upgrade.GetSpec(0));
            HostGame.Restart();
        }
        // The plant slot goes back to its locked "available from 1" text.
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.AVAILABLE_FROM).Replace("#", "1"), shop.shopPlantsTab.slots[0].description[0].text);
    }

    [Fact]
    public void VideosPayCoinsMedalsAndDoubleCoins()
    {
        ShopMenu shop = OpenShop(2);
        // Single also asserts that exactly one video controller exists in the scene.
        Dx_shopVideoItemCtrl videos = UnityEngine.Object.FindObjectsOfType<Dx_shopVideoItemCtrl>().Single();
        HostGame.Run("click Dx_shopVideoItemCtrl OnVideoAddCoin", "click Dx_shopVideoItemCtrl OnVideoAddDemal", "click Dx_shopVideoItemCtrl OnVideoDoubleCoin");
        // The three videos give 5000 coins, 10 more medals (2 becomes 12) and double coins, and
        // the double-coin video button is hidden once it is owned.
        Assert.Equal(5000, Upgrade.GetCoins());
        Assert.Equal(12, Upgrade.GetMedals());
        Assert.True(Upgrade.doubleCoins);
        Assert.False(videos.doubleCoinVideoCoin.activeSelf);

        // Asking again when it is owned only says so.
        HostGame.Run("click Dx_shopVideoItemCtrl OnVideoDoubleCoin");
        Assert.Equal(CONST.MAX_LIFE_COUNT, Upgrade.GetLifes());
    }

    [Fact]
    public void BannersAndInterstitialsAreAskedForWhereTheGameAsks()
    {
        HostGame.NewGame("was_intro");
        Assert.Contains("Ad SDK: showBanner", Log("run 16")); // every 15 s
        Assert.Contains("Ad SDK: showInsert", Log("click MainMenu Play", "run 0.1")); // the map opens
        Assert.Contains("Ad SDK: showInsert", Log("run 1", "click LevelSelectMenu OpenShop 0", "run 0.5")); // the shop opens
        Assert.DoesNotContain("Ad SDK: showInsert", Log("click ShopMenu ClickBackButton", "run 0.5")); // the map again, within a second
    }

    [Fact]
    public void FreeCoinsNeedTheInternet()
    {
        // Tab 4 holds the free-coin slots. Without internet each one shows FB_NO_INTERNET_MASSAGE
        // and pays nothing.
        ShopMenu shop = OpenShop(4);
        Assert.True(shop.shopFreeCoinsTab.slots.All(slot => slot.gameObject.activeSelf));
        foreach (string free in new[] { "LikeFB", "FollowTW", "GetFreeCoins" })
        {
            HostGame.Run("click ShopMenu " + free);
            Assert.Same(shop.waitMenu, BaseMenu.activePopupMenu);
            Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.FB_NO_INTERNET_MASSAGE), shop.waitMenu.description.text);
            HostGame.Run("click WaitMenu Cancel");
        }
        Assert.Equal(0, Upgrade.GetCoins());
    }

    [Fact]
    public void TheInterfaceMenusAreFoundByTypeAndGroup()
    {
        HostGame.NewGame("was_intro");
        HostGame.Run("run 3");
        MainMenu main = Assert.IsType<MainMenu>(BaseMenu.activeMenu);
        // GetMenu finds the same instance by type and group. Without a group it finds the shop
        // that the main menu holds.
        Assert.Same(main, MenuController.GetMenu<MainMenu>((int)MENU_GROUP.MAIN));
        Assert.Same(main.shopMenu, MenuController.GetMenu<ShopMenu>());

        // Posting an achievement to Facebook fails and shows PROC_FAIL as the caption of the main
        // menu's wait popup.
        HostGame.Run("click MainMenu OpenAchievements", "click AchievementsSlot PostFacebook");
        Assert.Same(main.waitMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), main.waitMenu.caption.text);
    }

    [Fact]
    public void TheFourteenthFirstWinBringsAHotDealThatTheStoreSells()
    {
        HostGame.NewGame("was_intro");
        // The win count is preset to 13, so the first win in this test is the fourteenth.
        PlayerPrefs.SetInt("DiscountWinCount", 13);
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu PlayLevel 0", "click BriefingMenu Play", "run 4", "click HintMenu OK");
        // This plays for up to 40 × 5 = 200 seconds and stops as soon as the win screen is active.
        for (int i = 0; i < 40 && !(BaseMenu.activeMenu is WinLoseMenu); i++)
        {
            HostGame.Run("run 5"); // the infantry throw their grenades and are gone: a win
        }
        Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu);
        Discount deal = Assert.Single(Discount.list);

        // "run 6" gives the map time to open and show the deal popup.
        HostGame.Run("click WinLoseMenu OpenLevelSelect", "run 6");
        LevelSelectMenu map = Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        HotDealMenu menu = Assert.IsType<HotDealMenu>(BaseMenu.activePopupMenu);
        // The hot-deal button's parent is shown, and its icon is the sprite for the deal's type.
        Assert.True(map.buttonIcons[0].transform.parent.gameObject.activeSelf);
        Assert.Equal(map.buttonIconSprites[(int)deal.type], map.buttonIcons[0].sprite);
        Assert.Matches(@"^0[2-7]:[0-5]\d$", menu.timer.text); // hours:minutes left, COMPLETE 3-5 h, COINS 5-8 h

        // Coins are read before buying so that the COINS case checks the amount added.
        int coins = Upgrade.GetCoins();
        HostGame.Run("click HotDealMenu Buy");
        AssertFailureShown(menu.waitMenu);
        HostGame.Run("click WaitMenu Cancel");
        // After Cancel the deal popup is still open and nothing has been granted.
        Assert.Same(menu, BaseMenu.activePopupMenu);
        Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));

        // A paid purchase removes the deal from Discount.list and hides its map button.
        Paid("click HotDealMenu Buy");
        Assert.Same(menu.successMenu, BaseMenu.activePopupMenu);
        Assert.Empty(Discount.list);
        Assert.False(map.buttonIcons[0].transform.parent.gameObject.activeSelf);
        if (deal.type == Discount.TYPE.COINS)
        {
            // The slot's description value plus one picks the PRICE_COINS amount that is added.
            Assert.Equal(coins + CONST.PRICE_COINS[deal.slots[0].description + 1], Upgrade.GetCoins());
        }
        else
        {
            Assert.Equal(Discount.TYPE.COMPLETE, deal.type); // the sunflower, at its first level, all the way up
            Assert.Equal(2, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        }
    }

    [Fact]
    public void AHotDealIsGoneWhenItsTimeHasPassed()
    {
        HostGame.NewGame("was_intro");
        long now = DateTime.UtcNow.Ticks;
        // Deals are separated by '|' and their fields by ';': type, slots, end time in UTC ticks
        // and two flags. The first deal ended a minute ago and the second ends in 30 minutes.
        PlayerPrefs.SetString("Discount", "COINS;COINS,POT;" + (now - TimeSpan.TicksPerMinute) + ";True;True|COINS;COINS,POUCH;" + (now + 30 * TimeSpan.TicksPerMinute) + ";True;False");
        HostGame.Restart();
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu OpenHotDeal 0");
        LevelSelectMenu map = Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        Assert.True(map.buttonIcons[0].transform.parent.gameObject.activeSelf);
        // Only the deal that has not expired is loaded, so the second button is hidden.
        Assert.False(map.buttonIcons[1].transform.parent.gameObject.activeSelf);
        Assert.Equal(0, Assert.Single(Discount.list).slots[0].description);
        // With under an hour left, the timer shows 29 or 30 in front of the colon, depending on
        // how much of the run has passed.
        Assert.Matches(@"^(29|30):[0-5]\d$", map.hotDealMenu.timer.text);
        // The POUCH slot has description 0 and HOT_DEALS_MONEY_1 text. POT in the next test gives
        // HOT_DEALS_MONEY_2.
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.HOT_DEALS_MONEY_1), map.hotDealMenu.slots[0].description.text);
    }

    [Fact]
    public void TheSalesTabShowsTheSalesItsBadgeCountsAndBuysThemThroughTheStore()
    {
        HostGame.NewGame("was_intro");
        PlayerPrefs.SetString("Discount", "COINS;COINS,POT;" + (DateTime.UtcNow.Ticks + 30 * TimeSpan.TicksPerMinute) + ";True;False");
        HostGame.Restart();
        HostGame.Run("run 3", "click MainMenu Play", "click LevelSelectMenu OpenShop 5");
        ShopMenu shop = Assert.IsType<ShopMenu>(BaseMenu.activeMenu);
        ShopPowerupsSlot[] sales = shop.shopSalesTab.slots;
        Assert.Equal("2", shop.saleCount.text); // the deal and double coins
        // Of the five sale slots, the first (the deal) and the third (double coins) are shown.
        Assert.Equal(new[] { true, false, true, false, false }, sales.Select(slot => slot.gameObject.activeSelf));
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.DISCOUNT_COINS), sales[0].caption.text);
        Assert.Equal(Discount.prices[4 + 1], sales[0].price.text);
        Assert.Equal(Caption(35), sales[2].caption.text);
        Assert.Equal(ShopDesc.list[35].price, sales[2].price.text);

        // The deal opens as a popup from the sales tab, but its failed purchase uses the shop's
        // wait menu.
        HostGame.Run("press Deal0");
        HotDealMenu deal = Assert.IsType<HotDealMenu>(BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.HOT_DEALS_MONEY_2), deal.slots[0].description.text);
        HostGame.Run("click HotDealMenu Buy");
        AssertFailureShown(shop.waitMenu);
        HostGame.Run("click WaitMenu Cancel", "press DoubleCoins");
        AssertFailureShown(shop.waitMenu);
        // Neither failed purchase changed coins, medals, the deal or double coins.
        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Equal(2, Upgrade.GetMedals());
        Assert.Single(Discount.list);
        Assert.False(Upgrade.doubleCoins);
    }
}
