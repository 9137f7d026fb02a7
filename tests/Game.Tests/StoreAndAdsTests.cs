using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Purchases through the store stand-in, rewarded videos through the ad SDK stand-in, and a scene's menus.
// The objects are built here as a scene would hold them, until the host's scene builder is there.
public class StoreAndAdsTests
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "StoreAndAdsTests-" + Guid.NewGuid() + ".txt");

    public StoreAndAdsTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        EngineHost.SetScreen(1280, 720);
    }

    static T Menu<T>(bool popup) where T : BaseMenu
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T menu = go.AddComponent<T>();
        menu.popup = popup;
        menu.popupScale = new Transform[0];
        return menu;
    }

    static WaitMenu NewWaitMenu()
    {
        WaitMenu menu = Menu<WaitMenu>(true);
        menu.caption = new GameObject("caption").AddComponent<Text>();
        menu.description = new GameObject("description").AddComponent<Text>();
        menu.extra = new GameObject("extra");
        menu.cancelButton = new GameObject("cancel");
        menu.okButton = new GameObject("ok");
        return menu;
    }

    static ShopMenu NewShop()
    {
        ShopMenu shop = Menu<ShopMenu>(false);
        shop.waitMenu = NewWaitMenu();
        shop.successMenu = Menu<SuccessMenu>(true);
        shop.successMenu.caption = new GameObject("caption").AddComponent<Text>();
        shop.successMenu.description = new GameObject("description").AddComponent<Text>();
        shop.successMenu.icon = new GameObject("icon").AddComponent<Image>();
        shop.successMenu.icons = new SuccessMenu.Icons[5];
        for (int i = 0; i < 5; i++)
        {
            shop.successMenu.icons[i] = new SuccessMenu.Icons { sprites = new Sprite[9] };
        }
        return shop;
    }

    [Fact]
    public void BuyingCoinsFromTheStoreFailsAndLeavesCoins()
    {
        ShopMenu shop = NewShop();
        int coins = Upgrade.GetCoins();

        shop.BuyCoins(0);

        Assert.Equal(coins, Upgrade.GetCoins());
        Assert.Same(shop.waitMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL), shop.waitMenu.description.text);
        Assert.False(shop.waitMenu.okButton.activeSelf);
        Assert.True(shop.waitMenu.cancelButton.activeSelf);
    }

    [Fact]
    public void ConfirmingACoinPackWhenShortOfCoinsGoesToTheStoreAndShowsItsFailure()
    {
        BuyPowerupMenu menu = Menu<BuyPowerupMenu>(true);
        menu.waitMenu = NewWaitMenu();
        Upgrade.SpendCoins(Upgrade.GetCoins());

        menu.Buy(0);
        Assert.True(menu.waitMenu.okButton.activeSelf && menu.waitMenu.cancelButton.activeSelf);
        menu.waitMenu.OK();

        Assert.Equal(0, Upgrade.GetCoins());
        Assert.Same(menu.waitMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.PROC_REQUEST_FAIL), menu.waitMenu.description.text);
    }

    [Fact]
    public void APaidPurchaseAddsThePacksCoinsAndShowsWhatWasBought()
    {
        ShopMenu shop = NewShop();
        int coins = Upgrade.GetCoins();
        Store.answerPaid = true;
        try
        {
            shop.BuyCoins(1);
        }
        finally
        {
            Store.answerPaid = false;
        }

        Assert.Equal(coins + CONST.PRICE_COINS[1], Upgrade.GetCoins());
        Assert.Same(shop.successMenu, BaseMenu.activePopupMenu);
        Assert.Equal(ShopDesc.list[22].description[0].Split('\n')[0], shop.successMenu.caption.text);
    }

    [Fact]
    public void AWatchedVideoPaysTheCoinsTheShopOffers()
    {
        new GameObject("ADManager").AddComponent<ADManager>();
        new GameObject("DXAdTool").AddComponent<DXAdTool>();
        EngineHost.RunFrame(1 / 30f);
        Assert.Equal(3, ADManager._instance.ggtype);
        ShopMenu shop = NewShop();
        Upgrade.SpendCoins(Upgrade.GetCoins());

        shop.BuyPowerup(6);
        Assert.NotNull(Tips.Instance.dialog);
        Tips.Instance.Yes();

        Assert.Equal(5000, Upgrade.GetCoins());
        Assert.Null(Tips.Instance.dialog);
    }

    [Fact]
    public void MenuControllerFindsTheScenesMenusAndOpensTheStartMenu()
    {
        MainMenu main = Menu<MainMenu>(false);
        main.waitMenu = NewWaitMenu();
        ShopMenu shop = Menu<ShopMenu>(false);
        GameObject go = new GameObject("MenuController");
        go.SetActive(false);
        MenuController controller = go.AddComponent<MenuController>();
        controller.clickSound = go.AddComponent<AudioSource>();
        controller.groups = new[] { new MenuController.Group { menus = new BaseMenu[] { main, shop } } };
        go.SetActive(true);

        Assert.Same(main, MenuController.GetMenu<MainMenu>((int)MENU_GROUP.MAIN));
        Assert.Same(shop, MenuController.GetMenu<ShopMenu>());
        Assert.Null(MenuController.GetMenu<LevelSelectMenu>());

        MenuController.startMenuIndex = 0;
        EngineHost.RunFrame(1 / 30f);
        Assert.Same(main, BaseMenu.activeMenu);

        new GameObject("slot").AddComponent<AchievementsSlot>().PostFacebook();
        Assert.Same(main.waitMenu, BaseMenu.activePopupMenu);
        Assert.Equal(LocalizedTexts.GetValue(TEXT_ID.PROC_FAIL), main.waitMenu.caption.text);
    }
}
