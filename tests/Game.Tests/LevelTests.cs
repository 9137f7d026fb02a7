using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// A level from its file to its end: the start and the two restarts, a wave level won by killing its list,
// and a level lost at the fertilizers with the extra-life offer.
public class LevelTests
{
    /// <summary>
    /// Shared by all tests in this class; only the wave test clears it before use.
    /// </summary>
    static readonly HashSet<BaseEnemy> seen = new HashSet<BaseEnemy>();

    // Runs frames until the condition holds (at most a few minutes of play), noting every enemy on the way.
    static void Until(Func<bool> done)
    {
        // At most 30 * 300 = 9000 frames; the enemies alive after each frame are added to seen.
        for (int i = 0; i < 30 * 300 && !done(); i++)
        {
            Commands.Frames(1);
            seen.UnionWith(BaseEnemy.all);
        }
        Assert.True(done());
    }

    static string[] Plants()
    {
        return Object.FindObjectsOfType<BasePlant>().Select(p => p.name).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void ALevelStartsFromItsFileAndThePauseMenuRestartsItCleanly()
    {
        HostGame.PlayLevel(4);
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        Assert.False(GameLogic.isStartingLevel);
        Assert.Equal(new[] { "Sunflower(Clone)", "Tomato(Clone)" }, Plants());
        // Counted before the restart, so a restart that left the old shelves or nodes behind would
        // fail below.
        int shelves = Shelf.all.Count, nodes = Node.all.Count;
        Fertilizer[] fertilizers = Fertilizer.all.ToArray();

        // The first enemies reach the fertilizers; a missed shot costs points; a life is spent after FREE_ROUND_TIME.
        Until(() => Fertilizer.GetCount() < 6);
        // A shot at an empty spot lowers the points below the 18000 the level starts with.
        HostGame.Run("drag 1200 700", "release 1200 700", "run 2");
        Assert.True(HostGame.Level() < 18000);
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());

        HostGame.Run("key Escape", "click PauseMenu Restart", "click WaitMenu OK");
        Assert.True(GameLogic.isStartingLevel);
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
        Assert.Equal(2, Fertilizer.all.Count);
        // The restart makes two new fertilizer objects; none of the old ones survive.
        Assert.Empty(Fertilizer.all.Intersect(fertilizers));
        Assert.Equal(6, Fertilizer.GetCount());
        Assert.Equal(18000, HostGame.Level());
        // The life spent before the restart is not given back.
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes());
        Assert.Equal(shelves, Shelf.all.Count);
        Assert.Equal(nodes, Node.all.Count);

        // The plants drop in again, play begins and the list starts over after its first WAVE delay.
        HostGame.Run("run 1.5");
        Assert.False(GameLogic.isStartingLevel || GameLogic.isPause);
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        Assert.Equal(new[] { "Sunflower(Clone)", "Tomato(Clone)" }, Plants());
        // The plants are back, but the list has not sent its first enemy yet.
        Assert.Empty(BaseEnemy.all);
        HostGame.Run("run 2");
        Assert.Single(BaseEnemy.all);
    }

    [Fact]
    public void AWaveLevelIsWonByKillingEveryEnemyOfItsList()
    {
        // Map level 0 (0_00.txt): three infantry, the third waits for the field to clear, then a WAVE of two more.
        HostGame.PlayLevel(0);
        Upgrade.AddSpec(PowerupButton.ANNIHILATION, 5); // four in stock (-1 is none yet)
        HostGame.Run("click HintMenu OK");
        // Cleared after the hint, so seen holds only this level's enemies.
        seen.Clear();

        // They walk the shelves towards the fertilizers; the list (due again 4 + 3 s after the third) holds while they live.
        Until(() => seen.Count == 3);
        float third = Time.time;
        Until(() => BaseEnemy.all.All(e => e.transform.position.x < 2f));
        Assert.Equal(3, seen.Count);
        // The third enemy waits for the field to clear, so the list is due again no sooner than 4
        // + 3 s after it.
        Assert.True(Time.time - third > 4 + 3);

        // Bombs rain on them whenever all are in reach (a bomb stops at the first shelf with an enemy on it).
        Until(() =>
        {
            // A bomb is used only while every living enemy is in reach, so none is left to walk
            // on.
            if (BaseEnemy.all.Any(e => e.health > 0) && BaseEnemy.all.All(e => e.transform.position.x < 2f) && GameLogic.CanAnnihilation() && !GameLogic.isEnd)
            {
                HostGame.Run("click GameMenu UsePowerup 0");
            }
            return GameLogic.isEnd;
        });
        Assert.Equal(5, seen.Count);
        // Won only once all five of the list are dead.
        Assert.All(seen, e => Assert.True(e.health <= 0));
        Until(() => BaseMenu.activeMenu is WinLoseMenu);
        Assert.True(((WinLoseMenu)BaseMenu.activeMenu).winOrLose[0].activeSelf);
        Assert.True(Upgrade.GetCoins() > 0);
    }

    [Fact]
    public void LosingTheFertilizersOffersALifeForAMedalThenTheLevelIsLostWhenTheOfferRunsOut()
    {
        HostGame.PlayLevel(4);
        Until(() => BaseMenu.activePopupMenu is AdditionalLifeMenu);
        Assert.Equal(0, Fertilizer.GetCount());
        // Both fertilizers are dead, yet the level is not over while the offer stands.
        Assert.Equal(2, Fertilizer.GetDeathFertilizerCount());
        Assert.False(GameLogic.isEnd);

        HostGame.Run("click AdditionalLifeMenu Continue");
        Assert.Equal(1, Upgrade.GetMedals());
        Assert.Equal(6, Fertilizer.GetCount());
        // Continuing restores all 6 and adds FIRST_AID_POINTS for each: 18000 + 6 *
        // FIRST_AID_POINTS.
        Assert.Equal(18000 + 6 * CONST.FIRST_AID_POINTS, HostGame.Level());
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);

        // Play goes on: the rest of the list comes and takes the fertilizers again; this time the offer runs out.
        Until(() => BaseMenu.activePopupMenu is AdditionalLifeMenu);
        float offered = Time.time;
        Until(() => BaseMenu.activeMenu is WinLoseMenu);
        // The offer lapses within 0.1 s of ADDITIONAL_LIFE_TIME.
        Assert.InRange(Time.time - offered, CONST.ADDITIONAL_LIFE_TIME - 0.1f, CONST.ADDITIONAL_LIFE_TIME + 0.1f);
        WinLoseMenu menu = (WinLoseMenu)BaseMenu.activeMenu;
        Assert.True(menu.winOrLose[1].activeSelf && !menu.winOrLose[0].activeSelf);
        Assert.True(GameLogic.isEnd);
        // A lapsed offer takes no medal.
        Assert.Equal(1, Upgrade.GetMedals());
        Assert.Equal(CONST.MAX_LIFE_COUNT - 1, Upgrade.GetLifes()); // spent once, after FREE_ROUND_TIME

        // The loss menu's restart (no shop offer before level 11 is won): the old run's enemies go, the rest comes back.
        Assert.NotEmpty(BaseEnemy.all);
        HostGame.Run("click WinLoseMenu RestartLevel False");
        Assert.True(GameLogic.isStartingLevel);
        Assert.Empty(Object.FindObjectsOfType<BaseEnemy>());
        Assert.Equal(6, Fertilizer.GetCount());
        Assert.Equal(18000, HostGame.Level());
        HostGame.Run("run 1.5");
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        Assert.False(GameLogic.isStartingLevel || GameLogic.isEnd);
    }

    [Fact]
    public void ContinueWithoutMedalsKeepsTheOfferOpenWhileAVideoEarnsThem()
    {
        HostGame.PlayLevel(4);
        // Every medal is spent, so Continue has nothing to pay with.
        Upgrade.SpendMedals(Upgrade.GetMedals());
        Until(() => BaseMenu.activePopupMenu is AdditionalLifeMenu);

        HostGame.Run("click AdditionalLifeMenu Continue");
        // Without medals, Continue leaves the offer open and asks about a video.
        Assert.IsType<AdditionalLifeMenu>(BaseMenu.activePopupMenu);
        Assert.NotNull(Tips.Instance.dialog);
        HostGame.Run("click Tips Yes");
        Assert.Equal(10, Upgrade.GetMedals());

        HostGame.Run("click AdditionalLifeMenu Continue");
        // The second Continue costs one medal of the video's 10.
        Assert.Equal(9, Upgrade.GetMedals());
        Assert.Equal(6, Fertilizer.GetCount());
        Assert.IsType<GameMenu>(BaseMenu.activeMenu);
        Assert.False(GameLogic.isEnd);
    }
}
