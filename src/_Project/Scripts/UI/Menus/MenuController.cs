using System;
using UnityEngine;

// The menus of a scene, by group (index = MENU_GROUP), and the button click sound.
public class MenuController : MonoBehaviour
{
    [Serializable]
    public class Group
    {
        public BaseMenu[] menus;
    }

    // The menu "interface" opens: 2 the level map; 0 (start, leaving the tutorial) and 1 (after the final) the main menu.
    public static int startMenuIndex = 0;
    private static MenuController _instance;

    public Group[] groups;
    public AudioSource clickSound;

    public void Awake()
    {
        _instance = this;
    }

    public void Start()
    {
        BaseMenu menu = startMenuIndex == 2 ? (BaseMenu)GetMenu<LevelSelectMenu>() : GetMenu<MainMenu>();
        if (menu != null)
        {
            menu.Open();
        }
    }

    public static T GetMenu<T>() where T : BaseMenu
    {
        for (int i = 0; i < _instance.groups.Length; i++)
        {
            T menu = GetMenu<T>(i);
            if (menu != null)
            {
                return menu;
            }
        }
        return null;
    }

    public static T GetMenu<T>(int group) where T : BaseMenu
    {
        foreach (BaseMenu menu in _instance.groups[group].menus)
        {
            if (menu is T)
            {
                return (T)menu;
            }
        }
        return null;
    }

    public static void Click()
    {
        if (SoundMusic.isOnSound && _instance != null)
        {
            _instance.clickSound.Play();
        }
    }
}
