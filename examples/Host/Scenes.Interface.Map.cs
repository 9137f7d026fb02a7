// The level map of "interface": LevelSelectMenu with its level buttons, flags, boss avatars and location locks.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // A level button for each level: 30 a location, and the King's alone in the fourth, "special" one (its other briefings
    // are empty), left to right on the scrolled map in slots of 30 a location; the first three locations fill the scroll's
    // range (LevelSelectMenu scales the anchor by 4/3).
    static LevelSelectMenu UiMap(Transform canvas, LocationMapNew backdrop)
    {
        LevelSelectMenu map = UiMenu<LevelSelectMenu>("LevelSelectMenu", canvas, false);
        map.locationMapNew = backdrop;
        Transform content = Obj("Content", map.mapScroll.transform).transform;
        int count = 91;
        map.buttons = new LevelButtonNew[count];
        for (int i = 0; i < count; ++i)
        {
            LevelButtonNew button = Add<LevelButtonNew>("Level" + (i + 1), content);
            button.index = i;
            RectTransform rect = (RectTransform)button.transform;
            rect.anchorMin = rect.anchorMax = new Vector2((i + 0.5f) / AllBriefing.list.Length, 0.5f);
            button.back = Add<ButtonOnlyLeft>("back", button.transform);
            button.stars = new Image[3];
            for (int s = 0; s < 3; ++s)
            {
                button.stars[s] = Add<Image>("Star", Obj("StarBack" + s, button.transform).transform);
            }
            button.number.text = (i + 1).ToString();
            map.buttons[i] = button;
        }

        // A flag for each novelty (child index = Briefing.TEXTURE_NAMES index) at the level whose briefing brings it first.
        Flags flags = Add<Flags>("Flags", content);
        foreach (string name in Briefing.TEXTURE_NAMES)
        {
            Obj(name, flags.transform).SetActive(false);
        }
        GameObject[][] locations = { flags.location1, flags.location2, flags.location3, flags.location4 };
        bool[] placed = new bool[Briefing.TEXTURE_NAMES.Length];
        for (int i = 0; i < count; ++i)
        {
            Lecture[] lectures = AllBriefing.list[i / 30, i % 30].lectures;
            int desk = lectures == null ? -1 : (int)lectures[0].deskObject;
            if (desk > (int)DESK_OBJECT.BONUS_SEEDS_HEALTH && !placed[desk])
            {
                placed[desk] = true;
                locations[i / 30][i % 30] = flags.transform.GetChild(desk).gameObject;
            }
        }
        map.flags = flags;

        // By the boss order of LevelSelectMenu.Setup: DEFAULT, DRACULA, ZOMBOPOLEON, DYSON, KING.
        map.bossAvatars = UiParts<RectTransform>("Boss", content, 5);
        map.locationLocks = new LevelSelectMenu.LocationLock[CONST.LOCATION_START_PRICE.Length];
        // The balloon carries the star count and the unlock button: Setup hides it for open locations and the special one.
        for (int i = 0; i < map.locationLocks.Length; ++i)
        {
            Transform t = Obj("Location" + i + "Lock", content).transform;
            RectTransform baloon = (RectTransform)Obj("Baloon", t).transform;
            map.locationLocks[i] = new LevelSelectMenu.LocationLock
            {
                starLabels = Add<Text>("Stars", baloon),
                unlockButton = Obj("Unlock", baloon),
                baloon = baloon,
                dark = Add<RawImage>("Dark", t)
            };
        }
        map.friendAvatars = new FriendAvatar[0];
        map.hole.gameObject.SetActive(false);

        // The two hot-deal buttons (icon by Discount.TYPE), the shop button's counter, the lives.
        map.buttonIcons = new Image[2];
        for (int i = 0; i < 2; ++i)
        {
            map.buttonIcons[i] = Add<Image>("Icon", Obj("HotDeal" + i, map.transform).transform);
        }
        map.buttonIconSprites = UiSprites("hot_deal_", (int)Discount.TYPE.ALL);
        map.shopCount = UiBadge("shopCount", map.transform);
        UiHealthBar(map.transform);
        Add<InertEnable>(map.gameObject).isdelay = true; // an interstitial as the map opens
        return map;
    }
}
