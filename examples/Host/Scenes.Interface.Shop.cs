// The shop, the achievements and the hot deal of "interface".
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // Tabs by ShopMenu.OpenTab: 0 plants, 1 powerups, 2 coins, 3 medals, 4 free coins, 5 sales.
    static ShopMenu UiShop(Transform canvas)
    {
        ShopMenu shop = UiMenu<ShopMenu>("ShopMenu", canvas, false);
        shop.powerupCount = UiBadge("powerupCount", shop.transform);
        shop.upgradeCount = UiBadge("upgradeCount", shop.transform);
        shop.saleCount = UiBadge("saleCount", shop.transform);
        Add<AutoShowInsertOnEnable>(shop.gameObject); // an interstitial as the shop opens

        // 7 plants (ShopPlantsTab.adapter), all plants complete, +damage; icons by plant level.
        ShopPlantsTab plants = Add<ShopPlantsTab>("PlantsTab", shop.transform);
        plants.slots = UiSlots<ShopPlantsSlot>(plants.content, 9, 3);
        foreach (ShopPlantsSlot slot in plants.slots)
        {
            slot.icons = UiParts<Image>("icon", slot.transform, 2);
        }
        plants.backSprites = UiSprites("slot_back_", 2);
        plants.backIconSprites = UiSprites("plant_back_", 3);
        plants.frontIconSprites = UiSprites("plant_front_", 3);
        plants.foldoutSprites = UiSprites("foldout_", 2);
        shop.shopPlantsTab = plants;

        ShopPowerupsTab powerups = Add<ShopPowerupsTab>("PowerupsTab", shop.transform);
        powerups.slots = UiSlots<ShopPowerupsSlot>(powerups.content, 7, 2);
        powerups.backSprites = UiSprites("slot_back_", 2);
        powerups.foldoutSprites = UiSprites("foldout_", 2);
        shop.shopPowerupsTab = powerups;
        shop.scrollRects = new[] { plants.gameObject.AddComponent<ScrollRect>(), powerups.gameObject.AddComponent<ScrollRect>() }; // by tab

        // 5 coin packs; the sixth slot (restore) stays hidden. Beside them the ad SDK's rewarded videos.
        ShopCoinsTab coins = Add<ShopCoinsTab>("CoinsTab", shop.transform);
        coins.startIndex = SHOP_ITEM.COINS_10;
        coins.slots = UiSlots<ShopCoinsSlot>(coins.content, 6, 1);
        shop.shopCoinsTab = coins;
        Dx_shopVideoItemCtrl videos = Add<Dx_shopVideoItemCtrl>("VideoItems", coins.transform);
        foreach (string name in new[] { "VideoCoins", "VideoMedals", "VideoDoubleCoins" })
        {
            Add<ADGGType>(name, videos.transform);
        }

        ShopMedalsTab medals = Add<ShopMedalsTab>("MedalsTab", shop.transform);
        medals.slots = UiSlots<ShopCoinsSlot>(medals.transform, CONST.MEDAL_PRICE.Length, 1);
        shop.shopMedalsTab = medals;

        // startIndex stays COINS_FREE: free coins, Facebook like, Twitter follow.
        ShopCoinsTab free = Add<ShopCoinsTab>("FreeCoinsTab", shop.transform);
        free.slots = UiSlots<ShopCoinsSlot>(free.content, 3, 1);
        shop.shopFreeCoinsTab = free;

        // Sales: slots 0-1 the hot deals, 2 double coins, 3 the powerup set, 4 the complete plant set (buttons wired in
        // Interface); icons 0-2 a plant, 3 a coin pack (5: double coins) or powerup set (6).
        ShopSalesTab sales = Add<ShopSalesTab>("SalesTab", shop.transform);
        sales.slots = UiSlots<ShopPlantsSlot>(sales.content, 5, 2);
        string[] saleNames = { "Deal0", "Deal1", "DoubleCoins", "PowerupSet", "CompleteSet" };
        for (int i = 0; i < saleNames.Length; ++i)
        {
            sales.slots[i].name = saleNames[i];
            ((ShopPlantsSlot)sales.slots[i]).icons = UiParts<Image>("icon", sales.slots[i].transform, 4);
        }
        sales.backSprites = UiSprites("slot_back_", 2);
        sales.backIconSprites = UiSprites("plant_back_", 3);
        sales.frontIconSprites = UiSprites("plant_front_", 3);
        sales.backPlantIconSprites = UiSprites("plant_back_", 3);
        sales.frontPlantIconSprites = UiSprites("plant_front_", 3);
        sales.plantIconSprites = UiSprites("plant_", ShopPlantsTab.adapter.Length);
        sales.powerupsSprites = UiSprites("powerup_", 7);
        sales.coinsSprites = UiSprites("coins_", CONST.PRICE_COINS.Length + 1);
        shop.shopSalesTab = sales;

        // The tab bar: a button and a "selected" mark per tab; OpenTab shows a page with its mark.
        GameObject[] pages = { plants.gameObject, powerups.gameObject, coins.gameObject, medals.gameObject, free.gameObject, sales.gameObject };
        TabsAM bar = Add<TabsAM>("Tabs", shop.transform);
        bar.butttonList = new Button[pages.Length];
        bar.list = new GameObject[pages.Length];
        shop.tabGameObjects = new ShopMenu.TabList[pages.Length];
        for (int i = 0; i < pages.Length; ++i)
        {
            bar.butttonList[i] = Add<ButtonOnlyLeft>(pages[i].name + "Button", bar.transform);
            bar.list[i] = Obj("Selected", bar.butttonList[i].transform);
            shop.tabGameObjects[i] = new ShopMenu.TabList { list = new[] { pages[i], bar.list[i] } };
            pages[i].SetActive(i == 0);
        }
        shop.salesTabButton = (ButtonOnlyLeft)bar.butttonList[5];
        return shop;
    }

    // Shop slots: each a button with its texts; a foldable slot has a "Buy" part that unfolds with it.
    static T[] UiSlots<T>(Transform parent, int count, int texts) where T : ShopCoinsSlot
    {
        T[] slots = new T[count];
        for (int i = 0; i < count; ++i)
        {
            GameObject o = Obj("Slot" + i, parent);
            Add<ButtonOnlyLeft>(o);
            T slot = Add<T>(o);
            slot.description = UiParts<Text>("description", o.transform, texts);
            ShopPowerupsSlot foldable = slot as ShopPowerupsSlot;
            if (foldable != null)
            {
                foldable.index = i;
                foldable.toDisable = new[] { Obj("Buy", o.transform) };
            }
            slots[i] = slot;
        }
        return slots;
    }

    // A slot per ACHIEVEMENT: icons are the picture, the progress, the rest and the done mark; of the details, two
    // unfold with the slot, the third (posts) only when done.
    static AchievementsMenu UiAchievements(Transform canvas)
    {
        AchievementsMenu menu = UiMenu<AchievementsMenu>("AchievementsMenu", canvas, false);
        AchievementsTab tab = Add<AchievementsTab>("AchievementsTab", menu.transform);
        tab.slots = new AchievementsSlot[Enum.GetValues(typeof(ACHIEVEMENT)).Length];
        for (int i = 0; i < tab.slots.Length; ++i)
        {
            AchievementsSlot slot = Add<AchievementsSlot>(((ACHIEVEMENT)i).ToString(), tab.content);
            slot.index = i;
            slot.description = UiParts<Text>("description", slot.transform, 2);
            slot.icons = UiParts<Image>("icon", slot.transform, 4);
            slot.toDisable = UiObjs("Detail", slot.transform, 3);
            tab.slots[i] = slot;
        }
        tab.foldoutSprites = UiSprites("foldout_", 2);
        menu.achievementsTab = tab;
        menu.socialButtons = UiObjs("Social", menu.transform, 2);
        // ShowAds(index) counts clicks in the label of adsButtons[index + 1].
        menu.adsButtons = UiObjs("Ads", menu.transform, 3);
        foreach (GameObject button in menu.adsButtons)
        {
            Add<Text>("Label", button.transform).text = "\n000";
        }
        Add<AutoShowInsertDisable>(menu.gameObject); // an interstitial as the achievements close
        return menu;
    }

    // Slots 0-1 show the offer, 2-4 its contents; sprites by plant level, plant, powerup, coin pack, Discount.TYPE.
    static HotDealMenu UiHotDeal(Transform canvas)
    {
        HotDealMenu menu = UiMenu<HotDealMenu>("HotDealMenu", canvas, true);
        menu.slots = new HotDealMenu.Slot[5];
        for (int i = 0; i < menu.slots.Length; ++i)
        {
            Transform t = Obj("Slot" + i, menu.transform).transform;
            menu.slots[i] = new HotDealMenu.Slot
            {
                gameObject = t.gameObject,
                plantIcons = UiParts<Image>("plantIcon", t, 3),
                coinOrPowerupIcon = Add<Image>("icon", t),
                description = Add<Text>("description", t)
            };
        }
        menu.backPlantIconSprites = UiSprites("plant_back_", 3);
        menu.frontPlantIconSprites = UiSprites("plant_front_", 3);
        menu.plantIconSprites = UiSprites("plant_", ShopPlantsTab.adapter.Length);
        menu.powerupsSprites = UiSprites("powerup_", 3);
        menu.coinsSprites = UiSprites("coins_", CONST.PRICE_COINS.Length);
        menu.bannerSprites = UiSprites("banner_", (int)Discount.TYPE.ALL);
        return menu;
    }
}
