using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Tapping things in a level (bonuses, parachutes, friendly pilots, the frog, wicks) and the powerups.
public class TapTests
{
    [Fact]
    public void TappedParachutesAndBonusesDoWhatTheirKindSays()
    {
        // Level 1_26: twelve parachutes, no enemies; a bonus kind comes only if the level gives it a chance.
        HostGame.PlayLevel(56);
        List<BONUS_TYPE> taken = new List<BONUS_TYPE>();
        int bombs = 0;
        // Play returns false on a 20-second timeout, which also ends the loop; the isEnd assert
        // below then fails rather than the loop spinning on.
        while (Play(() => OnScreen<AeroBase>() != null || OnScreen<Bonus>() != null || GameLogic.isEnd, 20) && !GameLogic.isEnd)
        {
            Bonus bonus = OnScreen<Bonus>();
            if (bonus == null)
            {
                // Each of the twelve parachutes is either an aerobomb or a bonus; the sum is
                // checked after the loop.
                bombs += OnScreen<AeroBase>() is Aerobomb ? 1 : 0;
                HostGame.Tap(OnScreen<AeroBase>().transform.position);
                continue;
            }
            // Read before the tap, since the tap destroys the bonus; the null check relies on
            // Unity's == treating destroyed objects as null.
            BONUS_TYPE kind = (BONUS_TYPE)typeof(Bonus).GetField("_type", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bonus);
            HostGame.Tap(bonus.transform.position);
            Assert.True(bonus == null);
            taken.Add(kind);
            if (kind == BONUS_TYPE.RELOAD)
            {
                Assert.True(Bonuses.isReload);
            }
        }
        Assert.True(GameLogic.isEnd);
        Assert.Equal(12, bombs + taken.Count);
        Assert.DoesNotContain(BONUS_TYPE.EARTHQUAKE, taken); // chance 0 here
        Assert.DoesNotContain(BONUS_TYPE.HEALTH, taken); // none while the fertilizers are whole
        Assert.False(Bonuses.canShake);
        int silver = taken.Count(k => k == BONUS_TYPE.COIN_SILVER), gold = taken.Count(k => k == BONUS_TYPE.COIN_GOLD);
        Assert.Equal(silver, Bonuses.silverCount);
        Assert.Equal(gold, Bonuses.goldCount);
        // The coins of the bonuses are paid with the win.
        Assert.Equal(10 * silver + 20 * gold + 6 * CONST.COINS_FERTILIZER[56] + CONST.COINS_LEVEL[56], Upgrade.GetCoins());
    }

    [Fact]
    public void AReloadBonusTakenAfterTheLastParachuteCameEndsInItsTime()
    {
        // Level 1_26: the twelfth parachute is in the air when a RELOAD bonus is taken; it ends while the box drifts on.
        HostGame.PlayLevel(56);
        // Bonuses.count reaching 12 marks the twelfth parachute; eleven seconds must outlast the
        // reload but not the drift of the last box.
        Assert.True(Play(() => Bonuses.count == 12, 80));
        GameLogic.TakeBonus(BONUS_TYPE.RELOAD);
        Play(() => false, 11);
        Assert.False(GameLogic.isEnd);
        Assert.False(Bonuses.isReload);
    }

    [Fact]
    public void AFriendlyPilotCalledOverEnemiesBombsThem()
    {
        // Level 2_26 sends friendly pilots and barons across the top; called over a flying enemy, the bomb falls on it.
        HostGame.PlayLevel(86);
        GoodPilotClick pilot = null;
        // Looks half a cell behind the pilot against its facing; with scale.x > 0 and a one-unit
        // cell, the flyer must lie within 0.3 of pilot.x - 0.5.
        Assert.True(Play(() => (pilot = OnScreen<GoodPilotClick>(p => FlyerAt(p.owner.transform.position.x - CONST.CELL_SIZE.x * 0.5f * Math.Sign(p.owner.transform.localScale.x)))) != null, 60));
        // A snapshot of health per enemy; the Key != null check skips enemies destroyed in the
        // meantime.
        Dictionary<BaseEnemy, float> health = BaseEnemy.all.ToDictionary(e => e, e => e.health);
        int points = HostGame.Level();
        HostGame.Tap(pilot.owner.transform.position);
        Assert.True(pilot == null); // called once
        Assert.True(Play(() => health.Any(e => e.Key != null && e.Key.health < e.Value), 3));
        Assert.True(HostGame.Level() >= points); // the hit gives the 75 back
    }

    [Fact]
    public void TheFrogEatsAnEnemyAndSpitsABonus()
    {
        // Level 2_05 has a frog among its enemies; tapped while it idles, it eats one and spits a bonus.
        HostGame.PlayLevel(65);
        Frog frog = null;
        // Only an idling frog is tapped, and only when some enemy can be eaten.
        Assert.True(Play(() => (frog = OnScreen<Frog>(f => f.anim.IsPlaying("idle") || f.anim.IsPlaying("idle2") || f.anim.IsPlaying("idle3"))) != null && BaseEnemy.all.Any(e => e.CanEat()), 60));
        BaseEnemy[] edible = BaseEnemy.all.Where(e => e.CanEat()).ToArray();
        float mouth = frog.mouth.position.y;
        HostGame.Tap(frog.transform.position + 0.5f * CONST.CELL_SIZE.y * Vector3.up);
        // Exactly one of the edible enemies stops being edible at the tap; Single throws if none
        // or several do.
        BaseEnemy eaten = edible.Single(e => !e.CanEat());
        Assert.True(Play(() => eaten == null, 5));
        Assert.True(Play(() => Bonus.all.Any(b => b.transform.position.y > mouth + 1f), 5)); // spat up into the air
    }

    [Fact]
    public void TappedWicksBlowUpTheKamikazeAndThePyrotechnist()
    {
        // Level 2_02 sends kamikazes with short wicks; once one has burnt a while, it can be tapped.
        HostGame.PlayLevel(62);
        FieldInfo burnt = typeof(KamikazeWick).GetField("_time", BindingFlags.NonPublic | BindingFlags.Instance);
        KamikazeWick wick = null;
        // Only wicks whose _time field has dropped below -0.75 are taken.
        Assert.True(Play(() => (wick = OnScreen<KamikazeWick>(w => w.kamikaze.WickEnabled() && (float)burnt.GetValue(w) < -0.75f)) != null, 60));
        Kamikaze kamikaze = wick.kamikaze;
        int points = HostGame.Level(), fertilizers = Fertilizer.GetCount();
        HostGame.Tap(wick.center.position);
        Assert.True(kamikaze == null);
        Assert.True(HostGame.Level() >= points + 50 + 167);
        // The blast must not cost a fertilizer.
        Assert.Equal(fertilizers, Fertilizer.GetCount());

        // Level 1_15 starts with two pyrotechnists: a wick can be tapped while it burns.
        HostGame.PlayLevel(45);
        PyrotechnistWick pyroWick = null;
        Assert.True(Play(() => (pyroWick = OnScreen<PyrotechnistWick>(w => w.pyrotechnist.WickEnabled())) != null, 60));
        Pyrotechnist pyrotechnist = pyroWick.pyrotechnist;
        points = HostGame.Level();
        HostGame.Tap(pyroWick.transform.position);
        Assert.Equal(points + 50 + 268 + 50, HostGame.Level());
        // Unlike the kamikaze, the pyrotechnist is not gone at the tap but within five seconds.
        Assert.True(Play(() => pyrotechnist == null, 5));
    }

    [Fact]
    public void PowerupsBombFreezeAndHealInPlay()
    {
        // A player who has won levels 12, 16 and 23 and holds one of each powerup, in level 1_16.
        HostGame.PlayLevel(46, "points_0_12", "points_0_16", "points_0_23", "spec_0", "spec_1", "spec_2");
        GameMenu menu = (GameMenu)BaseMenu.activeMenu;
        Assert.Equal(new[] { "1", "1", "1" }, menu.powerupButton.Select(b => b.count.text));

        // Annihilation: nine bombs fall, one every half second, along the top from left to right.
        Assert.True(Play(() => BaseEnemy.all.Any(e => OnScreen(e.transform.position)), 20));
        HostGame.Run("click GameMenu UsePowerup 0");
        Assert.Equal(0, Upgrade.GetSpec(0));
        List<PilotAmmo> bombs = new List<PilotAmmo>();
        List<Vector3> from = new List<Vector3>();
        Play(() =>
        {
            foreach (PilotAmmo bomb in Object.FindObjectsOfType<PilotAmmo>().Except(bombs))
            {
                bombs.Add(bomb);
                from.Add(bomb.transform.position);
            }
            // Except(bombs) records each bomb once, though it lives across many frames; the loop
            // ends when the powerup can be used again.
            return GameLogic.CanAnnihilation();
        }, 6);
        Assert.True(GameLogic.CanAnnihilation());
        Assert.Equal(9, bombs.Count);
        // Every bomb starts on the row above the top (cell row -1), compared to one decimal place.
        Assert.All(from, p => Assert.Equal(PathClass.XYToCellCenter(0, -1).y, p.y, 1));
        // Spawn order must equal left-to-right order.
        Assert.Equal(from.OrderBy(p => p.x), from);

        // Untouchable: the enemies are frozen (those in the midst of a jump when they land), then the button is locked a while.
        Assert.True(Play(() => BaseEnemy.all.Count(e => e.health > 0 && OnScreen(e.transform.position)) >= 2, 20));
        HostGame.Run("click GameMenu UsePowerup 1");
        Assert.Equal(0, Upgrade.GetSpec(1));
        // Only enemies whose freeze particles already play count; jumping ones freeze later.
        BaseEnemy[] frozen = BaseEnemy.all.Where(e => e.freezeObject != null && e.freezeObject.GetComponent<ParticleSystem>().isPlaying).ToArray();
        Assert.NotEmpty(frozen);
        Vector2[] at = frozen.Select(e => (Vector2)e.transform.position).ToArray();
        Assert.False(menu.powerupButton[1].button.interactable);
        Play(() => false, 4);
        // Compared as Vector2, so z is ignored.
        Assert.Equal(at, frozen.Select(e => (Vector2)e.transform.position));
        Assert.True(menu.powerupButton[1].button.interactable);

        // First aid: the weakest fertilizer is whole again, for FIRST_AID_POINTS a health.
        Assert.True(Play(() => Fertilizer.GetCount() < 6, 60));
        int health = Fertilizer.GetCount(), points = HostGame.Level();
        HostGame.Run("click GameMenu UsePowerup 2");
        Assert.Equal(0, Upgrade.GetSpec(2));
        Assert.True(Fertilizer.GetCount() > health);
        // For example, a count going from 4 to 5 adds one FIRST_AID_POINTS.
        Assert.Equal(points + (Fertilizer.GetCount() - health) * CONST.FIRST_AID_POINTS, HostGame.Level());
    }

    [Fact]
    public void WithNoneLeftTheBuyWindowSellsAPackForCoins()
    {
        // Level 1_16 with one untouchable, used at once; then 1000 coins.
        HostGame.PlayLevel(46, "points_0_12", "spec_1");
        Assert.True(Play(() => BaseEnemy.all.Any(e => OnScreen(e.transform.position)), 20));
        HostGame.Run("click GameMenu UsePowerup 1");
        // Eight seconds let the button lock pass, so the next tap opens the buy window.
        Play(() => false, 8);
        Upgrade.AddCoins(1000);

        HostGame.Run("click GameMenu UsePowerup 1");
        BuyPowerupMenu buy = Assert.IsType<BuyPowerupMenu>(BaseMenu.activePopupMenu);
        Assert.True(GameLogic.isPause);
        Assert.Equal(new[] { CONST.PRICE_SPEC[2].ToString(), CONST.PRICE_SPEC[3].ToString() }, buy.slots.Select(x => x.price.text));
        // The big pack costs more than there is: the offer of a coin pack, turned down.
        HostGame.Run("click BuyPowerupMenu Buy 1");
        Assert.IsType<WaitMenu>(BaseMenu.activePopupMenu);
        HostGame.Run("click WaitMenu Cancel");
        Assert.True(BaseMenu.activePopupMenu == null);
        Assert.False(GameLogic.isPause);
        Assert.Equal(1000, Upgrade.GetCoins());

        // The small pack: bought and used at once.
        HostGame.Run("click GameMenu UsePowerup 1", "click BuyPowerupMenu Buy 0");
        Assert.True(BaseMenu.activePopupMenu == null);
        Assert.False(GameLogic.isPause);
        Assert.Equal(1000 - CONST.PRICE_SPEC[2], Upgrade.GetCoins());
        // The pack adds POWERUP_ADD_COUNT[9], less the one used at once.
        Assert.Equal(CONST.POWERUP_ADD_COUNT[7 + 2] - 1, Upgrade.GetSpec(1));
        Assert.False(((GameMenu)BaseMenu.activeMenu).powerupButton[1].button.interactable); // used: locked a while

        // The caller hears "not bought" once: the coin pack turned down, then the coin pack that the store fails.
        List<bool> answers = new List<bool>();
        buy.Show(1, BaseMenu.activeMenu, answers.Add);
        HostGame.Run("click BuyPowerupMenu Buy 1", "click WaitMenu Cancel");
        buy.Show(1, BaseMenu.activeMenu, answers.Add);
        HostGame.Run("click BuyPowerupMenu Buy 1", "click WaitMenu OK", "click WaitMenu Cancel");
        // One false per Show: each window closed without a purchase.
        Assert.Equal(new[] { false, false }, answers);
        Assert.True(BaseMenu.activePopupMenu == null);
    }

    [Fact]
    public void ABlastThatLeavesAnEnemyAtZeroCountsTheKill()
    {
        // A bomb of an intelligent's health (3, a pilot's or annihilation bomb) kills it: the kill counts.
        HostGame.PlayLevel(46);
        Assert.True(Play(() => BaseEnemy.all.Any(e => e is Intelligent && OnScreen(e.transform.position)), 20));
        // Single throws unless the intelligent is the only enemy.
        BaseEnemy intelligent = BaseEnemy.all.Single();
        // Damage equal to health leaves exactly 0, and the return value of 1 is the counted kill.
        Assert.Equal(1, Boom.MakeDamage(intelligent.GetCollider().center, 0.1f, intelligent.health, false));
        Assert.Equal(0, intelligent.health);
    }

    // Plays on frame by frame, as a player who closes the hints and turns down the upgrade offers,
    // until the condition holds (true) or the time is up (false).
    static bool Play(Func<bool> until, float seconds)
    {
        // Thirty frames per game second, so 20 seconds is 600 frames. Closing a popup uses up a
        // frame of the budget.
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            if (BaseMenu.activePopupMenu is HintMenu)
            {
                HostGame.Run("click HintMenu OK");
            }
            else if (BaseMenu.activePopupMenu is TempUpgradeMenu)
            {
                HostGame.Run("click TempUpgradeMenu Cancel");
            }
            else if (until())
            {
                return true;
            }
            else
            {
                Commands.Frames(1);
            }
        }
        // A condition met on the last frame still counts.
        return until();
    }

    static T OnScreen<T>(Func<T, bool> also = null) where T : InputElementBase
    {
        // The first match in InputElementBase.all order, or null.
        return InputElementBase.all.OfType<T>().FirstOrDefault(e => OnScreen(e.transform.position) && (also == null || also(e)));
    }

    // A live flying enemy (above the shelves) at that x.
    static bool FlyerAt(float x)
    {
        return BaseEnemy.all.Any(e => e is BirdEnemy && e.health > 0 && Mathf.Abs(e.transform.position.x - x) < 0.3f);
    }

    static bool OnScreen(Vector3 world)
    {
        // Pixels from the screen centre; for example, with pixelSize 0.01, x = 3 is 300 px, on
        // screen when the width exceeds 600.
        Vector2 p = (Vector2)world / BaseMenu.pixelSize;
        // Screen.width / 2 is integer division.
        return Mathf.Abs(p.x) < Screen.width / 2 && Mathf.Abs(p.y) < Screen.height / 2;
    }
}
