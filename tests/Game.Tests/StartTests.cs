/*
 * Checks the start of the game. After 1 s the splash holds one health object and no menu is
 * active; by 3 s the main menu is active and the splash objects are gone. The second test opens
 * level 1 from the map through its briefing, closes the hint and checks the running level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The start: scene 0, the splash, the menus of "interface", and a level opened from the map.
public class StartTests
{
    [Fact]
    public void TheSplashLeadsToTheMainMenu()
    {
        HostGame.NewGame();
        HostGame.Run("run 1");
        Assert.Single(Object.FindObjectsOfType<health>());
        Assert.True(BaseMenu.activeMenu == null);
        HostGame.Run("run 2");
        Assert.IsType<MainMenu>(BaseMenu.activeMenu);
        Assert.Empty(Object.FindObjectsOfType<health>());
    }

    [Fact]
    public void Level1OpensFromTheMapThroughItsBriefingAndRuns()
    {
        HostGame.NewGame("was_intro");
        HostGame.Run("run 3", "click MainMenu Play");
        Assert.IsType<LevelSelectMenu>(BaseMenu.activeMenu);
        HostGame.Run("click LevelSelectMenu PlayLevel 0");
        Assert.IsType<BriefingMenu>(BaseMenu.activePopupMenu);
        // "run 4" lets the level start before its hint is closed.
        HostGame.Run("click BriefingMenu Play", "run 4", "click HintMenu OK", "run 1");
        Assert.Equal(0, GameLogic.levelLocationNumber);
        Assert.False(GameLogic.isStartingLevel || GameLogic.isPause || GameLogic.isEnd);
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        Assert.Equal(new[] { "Sunflower(Clone)" }, Object.FindObjectsOfType<BasePlant>().Select(p => p.name));
        // Level 1 begins with only a sunflower and two fertilizers.
        Assert.Equal(2, Fertilizer.all.Count);
    }
}
