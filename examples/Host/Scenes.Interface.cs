// The menu scenes: build index 0 (the splash with `health`), "interface" (the menus), "04_intro" and "05_final".
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // The health advice screen; it loads "interface" after 2 s. The ad objects live on across scenes (their own Awake
    // calls DontDestroyOnLoad): ADManager, named so for the SDK's callbacks, and DXAdTool.
    static void Splash()
    {
        UiCamera();
        Transform canvas = UiCanvas();
        Add<Image>("HealthAdvice", canvas);
        Add<loadingEnable>("Loading", canvas);
        Add<health>("health");
        // The Chinese release (Chinese dialogs, package com.test.zwndjsw): domestic ads.
        Add<ADManager>("ADManager").Locale_area = ADManager.gnhw.CN;
        Add<DXAdTool>("DXAdTool");
    }

    // The menus; MenuController opens the one of startMenuIndex, the others wait inactive.
    static void Interface()
    {
        Camera camera = UiCamera();
        Add<FPS>(camera.gameObject).enabled = false; // the developers' frame counter, off in the release
        Add<EventSystem>("EventSystem");
        Transform canvas = UiCanvas();
        // The map's backdrop, outside the canvas; LevelSelectMenu shows and hides it.
        LocationMapNew backdrop = Add<LocationMapNew>("LocationMapNew");
        backdrop.gameObject.SetActive(false);

        // Full-screen menus first, the popups after them (on top, and first to take Escape), the loading cover last.
        MainMenu main = UiMenu<MainMenu>("MainMenu", canvas, false);
        Add<Gradient>(Add<Text>("Title", main.transform).gameObject);
        Add<ADGGType>("MoreGames", main.transform); // the ad SDK's "more games" button, hidden without ads
        LevelSelectMenu map = UiMap(canvas, backdrop);
        ShopMenu shop = UiShop(canvas);
        AchievementsMenu achievements = UiAchievements(canvas);
        BriefingMenu briefing = UiMenu<BriefingMenu>("BriefingMenu", canvas, true);
        briefing.missionLecturers = new GameObject[Enum.GetValues(typeof(LECTURER)).Length - 1];
        for (int i = 0; i < briefing.missionLecturers.Length; ++i)
        {
            briefing.missionLecturers[i] = Obj(((LECTURER)i).ToString(), briefing.transform);
        }
        HotDealMenu hotDeal = UiHotDeal(canvas);
        SuccessMenu success = UiMenu<SuccessMenu>("SuccessMenu", canvas, true);
        // Icons by SUCCESS_TYPE, then by value: plants 0..8, powerups 0..6, coin packs 0..4 and 5 double coins, medal packs.
        int[] icons = { 1, 9, 7, 6, 3 };
        success.icons = new SuccessMenu.Icons[icons.Length];
        for (int i = 0; i < icons.Length; ++i)
        {
            success.icons[i] = new SuccessMenu.Icons { sprites = UiSprites("success_" + (SuccessMenu.SUCCESS_TYPE)i, icons[i]) };
        }
        WaitMenu wait = UiWait("WaitMenu", canvas);
        WaitMenu lives = UiWait("HealthMenu", canvas);
        UiHealthBar(lives.transform);
        WaitMenu openLocation = UiWait("OpenLocationWindow", canvas);
        BaseMenu loading = UiMenu<BaseMenu>("LoadingMenu", canvas, false);
        Add<Rotate>("Spinner", loading.transform);

        main.waitMenu = wait;
        main.loadingMenu = loading;
        main.levelSelectMenu = map;
        main.achievementsMenu = achievements;
        main.shopMenu = shop;
        map.shopMenu = shop;
        map.briefingMenu = briefing;
        map.healthMenu = lives;
        map.waitMenu = wait;
        map.openLocationWindow = openLocation;
        map.hotDealMenu = hotDeal;
        map.mainMenu = main;
        shop.waitMenu = wait;
        shop.successMenu = success;
        briefing.loadingMenu = loading;
        briefing.healthMenu = lives;
        briefing.waitMenu = wait;
        hotDeal.waitMenu = wait;
        hotDeal.successMenu = success;
        // The sales slots' buttons: a deal opens in the hot deal window, the others buy as the shop's tabs do.
        ShopPowerupsSlot[] sales = shop.shopSalesTab.slots;
        for (int i = 0; i < 2; ++i)
        {
            int deal = i;
            sales[i].GetComponent<Button>().onClick.AddListener(() => { hotDeal.Show(deal); hotDeal.Open(); });
        }
        sales[2].GetComponent<Button>().onClick.AddListener(shop.BuyDoubleCoins);
        sales[3].GetComponent<Button>().onClick.AddListener(() => shop.BuyPowerup(6));
        sales[4].GetComponent<Button>().onClick.AddListener(() => shop.BuyPlant(7));

        MenuController controller = Add<MenuController>("MenuController");
        controller.groups = new[] { new MenuController.Group { menus = new BaseMenu[] { main, map, briefing, shop, achievements, hotDeal, success, wait, lives, openLocation, loading } } };
        Add<OnAwakeResumeGame>(controller.gameObject);
    }

    // The comic strip's camera: the skip button comes after 8 s; Load fades out and loads "interface".
    static void Cutscene(bool final)
    {
        Camera camera = UiCamera();
        Transform canvas = UiCanvas();
        CameraHorFOV fov = camera.gameObject.AddComponent<CameraHorFOV>();
        fov.loadingText = Add<Text>("Loading", canvas).gameObject;
        fov.loadingText.SetActive(false);
        fov.skipButton = (RectTransform)Add<Button>("Skip", canvas).transform;
        fov.skipButton.anchoredPosition = new Vector2(220f, 20f); // off the screen's right edge until Fade slides it in
        fov.fade = Add<Image>("Fade", canvas);
        fov.fade.gameObject.SetActive(false);
        if (final)
        {
            Add<CreditsMove>("Credits", camera.transform);
        }
    }

    static Camera UiCamera()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        return camera;
    }

    static Transform UiCanvas()
    {
        GameObject o = Obj("Canvas");
        o.AddComponent<RectTransform>();
        Add<CanvasScalerAM>(o);
        return o.transform;
    }

    // A menu on its own object, inactive until opened.
    static T UiMenu<T>(string name, Transform parent, bool popup) where T : BaseMenu
    {
        T menu = Add<T>(name, parent);
        menu.popup = popup;
        menu.gameObject.SetActive(false);
        return menu;
    }

    // A message popup: its sliced window sized to the text, the spinner shown while waiting.
    static WaitMenu UiWait(string name, Transform parent)
    {
        WaitMenu menu = UiMenu<WaitMenu>(name, parent, true);
        ImagePPU window = Add<ImagePPU>("Window", menu.transform);
        window.type = Image.Type.Sliced;
        menu.popupScale = new Transform[] { window.transform };
        Add<ContentSizeFitterWithTarget>(menu.description.gameObject).targetRectTransform = window.rectTransform;
        if (name == "WaitMenu")
        {
            Add<Rotate>(menu.extra); // the spinner while the store answers; elsewhere extra is a picture
        }
        return menu;
    }

    static void UiHealthBar(Transform parent)
    {
        HealthBar bar = Add<HealthBar>("HealthBar", parent);
        bar.hearts = UiParts<Image>("Heart", bar.transform, CONST.MAX_LIFE_COUNT);
        bar.noLifes = new[] { Obj("NoLifes", bar.transform) };
        bar.isLifes = new[] { Obj("Lifes", bar.transform) };
        bar.showTimers = new[] { bar.timer.gameObject };
    }

    static T[] UiParts<T>(string name, Transform parent, int count) where T : Component
    {
        T[] parts = new T[count];
        for (int i = 0; i < count; ++i)
        {
            parts[i] = Add<T>(name + i, parent);
        }
        return parts;
    }

    static GameObject[] UiObjs(string name, Transform parent, int count)
    {
        GameObject[] objs = new GameObject[count];
        for (int i = 0; i < count; ++i)
        {
            objs[i] = Obj(name + i, parent);
        }
        return objs;
    }

    static Sprite[] UiSprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; ++i)
        {
            sprites[i] = new Sprite();
            sprites[i].name = name + i;
        }
        return sprites;
    }

    // A label whose parent the code shows and hides: a counter badge.
    static Text UiBadge(string name, Transform parent)
    {
        return Add<Text>(name, Obj(name + "Badge", parent).transform);
    }
}
