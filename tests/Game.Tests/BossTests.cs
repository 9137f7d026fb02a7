using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Levels that end by their own rule: a boss beaten (it retires or dies as CONST says), carrots escorted, parachute
// boxes hit with the matching plant, a bonus-only level run out.
public class BossTests
{
    // Plays on as a player would until the level ends: closes hints, continues with a medal after a loss, and every
    // half second shoots at the target (if any) with the plant of the given key (or the active one).
    static void Play(float seconds, Func<BaseEnemy> target = null, Func<BaseEnemy, int> plantKey = null)
    {
        // The counter allows two passes per second of the given time. The loop also stops as soon
        // as GameLogic.isEnd is set.
        for (float t = 0; t < seconds && !GameLogic.isEnd; t += 0.5f)
        {
            // Popups are checked on every pass because one can open during any run.
            if (BaseMenu.activePopupMenu is HintMenu)
            {
                HostGame.Run("click HintMenu OK");
            }
            if (BaseMenu.activePopupMenu is AdditionalLifeMenu)
            {
                HostGame.Run("click AdditionalLifeMenu Continue");
            }
            // The target is looked up again on each pass. When it gives null, nothing is shot, but
            // the game still runs.
            BaseEnemy e = target == null ? null : target();
            if (e != null)
            {
                // The drag and the release both land on the screen point of the target's collider
                // centre.
                string at = HostGame.Screen(e.GetCollider().center);
                if (plantKey != null)
                {
                    // The plant key is pressed before the drag.
                    HostGame.Run("key Alpha" + plantKey(e));
                }
                HostGame.Run("drag " + at, "release " + at);
            }
            HostGame.Run("run 0.4");
        }
    }

    // The level's end as the player sees it (past any new achievements): the win/lose menu, its win part shown or not.
    static bool Won()
    {
        // Lets the end of the level play out for six seconds before the menus are read.
        HostGame.Run("run 6");
        // Several new-achievement windows can be open, so each one is closed in turn.
        while (BaseMenu.activePopupMenu is AchievementsNewWindow)
        {
            HostGame.Run("click AchievementsNewWindow ClickBackButton");
        }
        // IsType fails the test, rather than returning false, when the active menu is not the
        // win/lose menu.
        return Assert.IsType<WinLoseMenu>(BaseMenu.activeMenu).winOrLose[0].activeSelf;
    }

    [Fact]
    public void TheCagedTomatoIsFreedByTheSunflowersShots()
    {
        HostGame.PlayLevel(1);
        // Single fails the test unless the level holds exactly one cage.
        BossPlant cage = Object.FindObjectsOfType<BossPlant>().Single();
        Assert.Equal(6f, cage.health);
        Play(300, () => cage);
        Assert.True(cage.health <= 0f);
        Assert.True(Won());
    }

    // Dracula takes no hits from the plants; the agents walk back to him and blow up. Beaten, he retires on 1_09
    // and dies (death, then the escape clip) on 1_29, the last of his levels.
    [Theory]
    [InlineData(39, "retire")]
    [InlineData(59, "death escape")]
    public void DraculaBeatenByTheAgentsRetiresOrDiesAsHisLevelSays(int level, string clips)
    {
        HostGame.PlayLevel(level);
        Dracula dracula = Object.FindObjectsOfType<Dracula>().Single();
        List<string> played = new List<string>();
        // Runs at most 120 one-second passes. Each clip is recorded once, in the order first seen,
        // so the joined string checks the order too.
        for (int i = 0; i < 120 && !GameLogic.isEnd; i++)
        {
            Play(1);
            played.AddRange(new[] { "death", "escape", "retire" }.Where(c => dracula.anim.IsPlaying(c) && !played.Contains(c)));
        }
        Assert.True(dracula.health <= 0f);
        Assert.Equal(clips, string.Join(" ", played));
        Assert.True(Won());
    }

    static Image[] CarrotChecks()
    {
        Transform row = Object.FindObjectsOfType<GameMenu>().Single().carrotCheck.transform.parent.parent;
        return Enumerable.Range(0, row.childCount).Select(row.GetChild).Where(t => t.name.StartsWith("CarrotCheck(")).Select(t => t.GetChild(0).GetComponent<Image>()).ToArray();
    }

    [Fact]
    public void EscortedCarrotsWinTheLevel()
    {
        HostGame.PlayLevel(3);
        GameMenu menu = Object.FindObjectsOfType<GameMenu>().Single();
        Image[] checks = CarrotChecks();
        Assert.Equal(2, checks.Length);
        // Shoots the leftmost live, collidable non-carrot within x -2.5..6, so carrots are never
        // targeted.
        Play(200, () => BaseEnemy.all.Where(e => !(e is Carrot) && e.health > 0 && e.CanCollide() && e.transform.position.x > -2.5f && e.transform.position.x < 6f).OrderBy(e => e.transform.position.x).FirstOrDefault());
        Assert.All(checks, c => Assert.True(c.gameObject.activeSelf));
        Assert.Contains(checks, c => c.sprite == menu.carrotCheckSprites[1]);
        Assert.True(Won());
    }

    // 2_21 allows two carrots killed: the second kill loses the level at once, with no medal offered.
    [Fact]
    public void KillingTheAllowedCarrotsLosesTheLevel()
    {
        HostGame.PlayLevel(81);
        GameMenu menu = Object.FindObjectsOfType<GameMenu>().Single();
        Image[] checks = CarrotChecks();
        int shot = 0;
        // Keys cycle 1, 2, 3, 1, ... and advance only on passes that find a carrot.
        Play(200, () => BaseEnemy.all.Where(e => e is Carrot && e.health > 0 && e.transform.position.x > -2.5f).OrderBy(e => e.transform.position.x).FirstOrDefault(), e => 1 + shot++ % 3);
        Assert.Equal(2, checks.Count(c => c.gameObject.activeSelf && c.sprite == menu.carrotCheckSprites[0]));
        Assert.False(Won());
    }

    // 1_12: each box counts a point when the plant of its kind hits it; six points win.
    [Fact]
    public void ParachuteBoxesHitWithTheirPlantsWinTheBoxLevel()
    {
        HostGame.PlayLevel(42);
        // The key is 1 plus the position, from the top, of the plant whose ammo id matches the
        // box. A match at the second-highest plant gives Alpha2.
        Func<AeroEnemy, int> plant = box => 1 + Array.FindIndex(Object.FindObjectsOfType<BasePlant>().OrderByDescending(p => p.transform.position.y).ToArray(), p => p.ammo.ammoId == box._id);
        // Only boxes below y 2.5 are targeted, the lowest first.
        Play(200, () => BaseEnemy.all.OfType<AeroEnemy>().Where(e => e.health > 0 && e.transform.position.y < 2.5f).OrderBy(e => e.transform.position.y).FirstOrDefault(), e => plant((AeroEnemy)e));
        Assert.Equal(6f, GameLogic.boxPoints);
        Assert.True(GameLogic.currentBoxPoints >= 6f);
        Assert.True(Won());
    }

    // 1_26 brings only parachutes: when the last of its twelve is gone, the level is won.
    [Fact]
    public void ABonusOnlyLevelIsWonWhenItsParachutesAreGone()
    {
        HostGame.PlayLevel(56);
        // No target is given, so nothing is shot.
        Play(120);
        Assert.Equal(12, Bonuses.count);
        Assert.Empty(BaseEnemy.all);
        Assert.True(Won());
    }
}
