using UnityEngine;

// The title menu of "interface": play (the tutorial level the first time), achievements, shop.
public class MainMenu : BaseMenu
{
    public WaitMenu waitMenu;
    public BaseMenu loadingMenu;
    public LevelSelectMenu levelSelectMenu;
    public AchievementsMenu achievementsMenu;
    public ShopMenu shopMenu;

    public void Play()
    {
        if (PlayerPrefs.HasKey("was_intro"))
        {
            levelSelectMenu.Open();
            return;
        }
        GameLogic.SetLevelLocationNumber(-1, -1);
        loadingMenu.Open();
        // The tutorial (location -1) plays on the first location's background.
        Application.LoadLevelAsync("02_back_0");
    }

    public void OpenAchievements()
    {
        achievementsMenu.OpenWithBack(this);
    }

    public void OpenShop()
    {
        shopMenu.OpenWithBack(this);
    }

    // The title menu is the first one: there is nothing to go back to.
    public override void ClickBackButton()
    {
    }
}
