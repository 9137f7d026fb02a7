// The level scenes: "02_back_N" (the location's backdrop, which loads "02_game" additively) and "02_game".
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The backdrop; BackScale loads "02_game" and then drops what showed while it loaded.
    static void Back(int location)
    {
        // BackScale gets the objects to destroy once "02_game" has loaded: the loading camera and
        // the loading image.
        BackScale back = Obj("Back").AddComponent<BackScale>();
        // The backdrop is named by location, so location 2 gives "Backdrop2"; it has a renderer
        // only.
        Obj("Backdrop" + location, back.transform).AddComponent<MeshRenderer>();
        GameObject loading = Obj("Loading Camera");
        loading.AddComponent<Camera>();
        // Index 0 is the loading camera and index 1 the loading image; the spinner is placed under
        // the image so it goes when the image is destroyed.
        back.toDestroy = new[] { loading, Add<Image>("Loading").gameObject };
        Add<Rotate>("Spinner", back.toDestroy[1].transform); // spins while "02_game" loads
    }

    static void Game()
    {
        Add<CameraDebug>(UiCamera().gameObject);
        // GamePrefabs also stores the holder in _prefabs, which the shelf prefab and secret boxes
        // below use as their parent, so this call must come before them.
        Prefabs prefabs = GamePrefabs(Holder("Prefab Holder"));

        PathClass path = Obj("Path").AddComponent<PathClass>();
        path.shelfPrefab = Obj("Shelf", _prefabs);
        path.shelfPrefab.AddComponent<MeshFilter>();
        path.shelfPrefab.AddComponent<MeshRenderer>();
        path.shelfStuff = new GameObject[0]; // no level file places shelf stuff

        // Arrow, cursor and stones lie outside the plants' object: PlantControl.StartLevel destroys its children.
        PlantControl plants = Obj("Plants").AddComponent<PlantControl>();
        plants.gameObject.AddComponent<AudioSource>();
        // Each Assets call makes blank clips or art sized to the count the code indexes; two
        // sounds for the plants.
        plants.sounds = Assets<AudioClip>(2);
        plants.arrow = Obj("Arrow").transform;
        plants.noCursor = Obj("NoCursor");
        plants.noCursor.AddComponent<AudioSource>();
        Obj("cursor", plants.noCursor.transform).AddComponent<MeshRenderer>();
        plants.stones = new[] { Obj("Stone0").transform, Obj("Stone1").transform, Obj("Stone2").transform };
        // Both ammo prefabs keep Ammo's default id of -1.
        plants.rockAmmo = Ammo<RockAmmo>("RockAmmo");
        plants.bombAmmo = Ammo<PilotAmmo>("BombAmmo");

        Transform canvas = UiCanvas();
        // Enemies.StartLevel destroys its children too; the "attack!" banner is on the canvas.
        Enemies enemies = Obj("Enemies").AddComponent<Enemies>();
        enemies.gameObject.AddComponent<AudioSource>();
        // Nine blank sounds for the enemies.
        enemies.sounds = Assets<AudioClip>(9);
        enemies.attack = Add<Animation>("Attack", canvas);
        enemies.secretBoxes = Obj("SecretBoxes", _prefabs).transform;
        enemies.frogPrefab = prefabs._frog;
        Obj("Bonuses").AddComponent<Bonuses>();

        GameLogic game = Obj("GameLogic").AddComponent<GameLogic>();
        game.gameObject.AddComponent<AudioSource>();
        game.plants = plants;
        game.allLevels = Levels();
        // GameMenus builds every canvas menu and wires the shared wait, success and loading menus
        // into each.
        game.gameMenu = GameMenus(canvas);
        game.fog = Add<FogAnim>("Fog");
        // Four shelf textures and three music clips.
        game.shelfTextures = Assets<Texture>(4);
        game.musics = Assets<AudioClip>(3);
        game.fade = Add<Image>("Fade", canvas);
        // The fade image starts inactive.
        game.fade.gameObject.SetActive(false);
        // Fill receives the GameLogic only after every field above has been set.
        Fill(game);
    }

    // The level texts: Levels/intro.txt and Levels/<location>_<level>.txt beside the program.
    static AllLevels Levels()
    {
        // Reads 3 locations of 30 levels, "0_00" to "2_29", then the lone "3_00" of the fourth, 91
        // files in all; File.ReadAllText throws if any of them is missing.
        AllLevels levels = Obj("AllLevels").AddComponent<AllLevels>();
        levels.introLevel = Level("intro");
        for (int location = 0; location < 3; location++)
        {
            for (int level = 0; level < 30; level++)
            {
                // The level number is padded to two digits, so location 1, level 5 reads
                // Levels/1_05.txt.
                levels[location][level] = Level(location + "_" + level.ToString("00"));
            }
        }
        levels[3][0] = Level("3_00");
        return levels;
    }

    static TextAsset Level(string name)
    {
        // The path is resolved from the program's base directory, not from the working directory.
        TextAsset level = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels", name + ".txt")));
        // The asset is named by its file name without the extension.
        level.name = name;
        return level;
    }

    // The in-game menu and what it opens, each hidden until opened: the full-screen menus first, the popups after
    // them, the loading cover last, as in "interface"; siblings, as one may hide another.
    static GameMenu GameMenus(Transform canvas)
    {
        GameMenu menu = UiMenu<GameMenu>("GameMenu", canvas, false);
        Transform t = menu.transform;
        // Two progress sliders and one progress icon, with 17 icon sprites and 2 sprites for the
        // carrot check.
        menu.sliders = UiParts<Slider>("Progress", t, 2);
        menu.progressIcons = UiParts<Image>("ProgressIcon", t, 1);
        menu.progressIconSprites = Assets<Sprite>(17);
        menu.carrotCheck = Add<Image>("Check", Obj("CarrotCheck", t).transform);
        menu.carrotCheckSprites = Assets<Sprite>(2);
        // Powerup buttons with ids 0, 1 and 2, in that order.
        menu.powerupButton = new[] { Powerup(0, t), Powerup(1, t), Powerup(2, t) };
        menu.powerupHintBack.SetActive(false);

        WinLoseMenu winLose = menu.winLoseMenu = UiMenu<WinLoseMenu>("WinLoseMenu", canvas, false);
        Transform w = winLose.transform;
        winLose.stars = UiParts<Image>("Star", w, 3);
        winLose.starFXs = UiParts<ParticleSystem>("StarFX", w, 3);
        foreach (ParticleSystem fx in winLose.starFXs)
        {
            fx.gameObject.AddComponent<AudioSource>();
        }
        winLose.winOrLose = UiObjs("WinOrLose", w, 4); // win, lose, buttons, back
        winLose.stampAnim.gameObject.AddComponent<AudioSource>();
        Obj("Arrow", winLose.hint.transform);
        winLose.shopCount = UiBadge("ShopCount", w);
        // One proposal sprite for each SHOP_ITEM value up to COINS_FREE: the count is its numeric
        // value plus one.
        winLose.proposalSprites = Assets<Sprite>((int)SHOP_ITEM.COINS_FREE + 1);
        // The shop is built once and shared by the win/lose menu and the pause menu.
        ShopMenu shop = winLose.shopMenu = UiShop(canvas);

        PauseMenu pause = menu.pauseMenu = UiMenu<PauseMenu>("PauseMenu", canvas, true);
        pause.shopMenu = shop;
        pause.shopCount = UiBadge("ShopCount", pause.transform);
        HintMenu hint = menu.hintMenu = UiMenu<HintMenu>("HintMenu", canvas, true);
        // The sixteen hint images are turned into their GameObjects for hintList.
        hint.hintList = Array.ConvertAll(UiParts<Image>("Hint", hint.transform, 16), image => image.gameObject);
        BuyPowerupMenu buy = menu.buyPowerupMenu = UiMenu<BuyPowerupMenu>("BuyPowerupMenu", canvas, true);
        // Two purchase slots, each with an icon, a caption, a description and a price.
        buy.slots = new BuyPowerupMenu.Slot[2];
        for (int i = 0; i < 2; i++)
        {
            Transform slot = Obj("Slot" + i, buy.transform).transform;
            buy.slots[i] = new BuyPowerupMenu.Slot { icon = Add<Image>("Icon", slot), caption = Add<Text>("Caption", slot), description = Add<Text>("Description", slot), price = Add<Text>("Price", slot) };
        }
        // Six powerup sprites.
        buy.powerupSprites = Assets<Sprite>(6);
        AdditionalLifeMenu life = menu.additionalLifeMenu = UiMenu<AdditionalLifeMenu>("AdditionalLifeMenu", canvas, true);
        AchievementsNewWindow achievement = menu.achievementsNewWindow = UiMenu<AchievementsNewWindow>("AchievementsNewWindow", canvas, true);
        // One sprite for each ACHIEVEMENT value.
        achievement.achievementSprites = Assets<Sprite>(Enum.GetValues(typeof(ACHIEVEMENT)).Length);
        achievement.postButtons = UiParts<ButtonOnlyLeft>("Post", achievement.transform, 2); // Facebook, Twitter
        TempUpgradeMenu tempUpgrade = menu.tempUpgradeMenu = UiMenu<TempUpgradeMenu>("TempUpgradeMenu", canvas, true);
        // Three plant icons, each an Image under its own "PlantN" object.
        tempUpgrade.plantIcon = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            tempUpgrade.plantIcon[i] = Add<Image>("Plant", Obj("Plant" + i, tempUpgrade.transform).transform);
        }
        // The sprite count is the numeric value of UPGRADE_ENTITY.ALL.
        tempUpgrade.plantSprites = Assets<Sprite>((int)UPGRADE_ENTITY.ALL);
        SuccessMenu success = UiMenu<SuccessMenu>("SuccessMenu", canvas, true);
        int[] icons = { 1, 9, 7, 6, 3 }; // by SUCCESS_TYPE, as in "interface"
        // Each entry's sprite count comes from icons by position, so entry 1 gets 9 sprites and
        // entry 4 gets 3.
        success.icons = new SuccessMenu.Icons[icons.Length];
        for (int i = 0; i < icons.Length; i++)
        {
            success.icons[i] = new SuccessMenu.Icons { sprites = Assets<Sprite>(icons[i]) };
        }
        // Four WaitMenus; only the health one also gets the health bar.
        WaitMenu wait = UiWait("WaitMenu", canvas);
        WaitMenu health = UiWait("HealthMenu", canvas);
        UiHealthBar(health.transform);
        WaitMenu restartExit = UiWait("RestartExitMenu", canvas);
        WaitMenu proposal = UiWait("ProposalMenu", canvas);
        // The loading cover comes after every other menu, which keeps it last among the canvas's
        // siblings.
        BaseMenu loading = UiMenu<BaseMenu>("LoadingMenu", canvas, false);
        Add<Rotate>("Spinner", loading.transform);

        // The cross references are set only after all the menus exist, because several point at
        // menus made after them.
        winLose.tempUpgradeMenu = tempUpgrade;
        winLose.healthMenu = pause.healthMenu = health;
        // One WaitMenu instance is shared by six menus, and one SuccessMenu by three.
        winLose.waitMenu = pause.waitMenu = shop.waitMenu = buy.waitMenu = life.waitMenu = achievement.waitMenu = wait;
        winLose.successMenu = shop.successMenu = buy.successMenu = success;
        winLose.proposalMenu = proposal;
        winLose.loadingMenu = pause.loadingMenu = loading;
        pause.restartExitMenu = restartExit;
        return menu;
    }

    // A powerup button: the Image on its object is the button's graphic; its count lies on a badge that hides.
    static PowerupButton Powerup(int id, Transform parent)
    {
        // The Image is added to the object first, then the PowerupButton and its Button go on the
        // same object.
        PowerupButton b = Add<Image>("Powerup" + id, parent).gameObject.AddComponent<PowerupButton>();
        b.id = id;
        b.button = b.gameObject.AddComponent<Button>();
        b.count = UiBadge("Count", b.transform);
        b.hint = Obj("Hint", b.transform);
        // The powerup's hint starts inactive.
        b.hint.SetActive(false);
        // Two back sprites for each powerup button.
        b.backButtonSprite = Assets<Sprite>(2);
        Fill(b);
        return b;
    }
}
