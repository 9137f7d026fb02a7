using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The plants in play: aim and fire through PlantControl's pointer handlers, each ammo's own flight and hit,
// the reload loop, the pumpkin's jump, the earthquake, carrot bombers' boxes and the temporary upgrade.
public class PlantTests
{
    // A returning player who bought these upgrades ("PEAS=2") plays map level N from its briefing.
    static void Play(int level, params string[] upgrades)
    {
        HostGame.PlayLevel(level, () =>
        {
            foreach (string u in upgrades)
            {
                // Each upgrade reads "NAME=level"; NAME must be an UPGRADE_ENTITY member as
                // written, or Enum.Parse throws.
                Upgrade.SetValue((UPGRADE_ENTITY)System.Enum.Parse(typeof(UPGRADE_ENTITY), u.Split('=')[0]), int.Parse(u.Split('=')[1]));
            }
        });
        // The level starts behind its hint popup; closing it lets play go on.
        HostGame.Run("click HintMenu OK");
    }

    // Drag from the point to the point and let go: the active plant aims there and shoots.
    static void Shoot(Vector3 world)
    {
        HostGame.Run("drag " + HostGame.Screen(world), "release " + HostGame.Screen(world));
    }

    static T Plant<T>() where T : BasePlant
    {
        // Single throws unless the level has exactly one plant of that type.
        return Object.FindObjectsOfType<T>().Single();
    }

    static BaseEnemy Leftmost()
    {
        // First throws on an empty list, so callers first wait for an enemy to come in.
        return BaseEnemy.all.OrderBy(e => e.transform.position.x).First();
    }

    static T Enemy<T>() where T : BaseEnemy
    {
        return BaseEnemy.all.OfType<T>().First();
    }

    // Tapping a plant selects it (keys 1-3 too); dragging aims and letting go shoots. A shot costs its points until
    // it hits; the tomato splashes 2.01, the sunflower hits 0.41, and the enemy dies.
    [Fact]
    public void ATappedPlantAimsShootsAndKills()
    {
        Play(6);
        HostGame.Run("run 9");
        Tomato tomato = Plant<Tomato>();
        BaseEnemy enemy = Leftmost();
        Assert.Equal(3.5f, enemy.health);
        HostGame.Run("tap " + HostGame.Screen(tomato.transform.position + Vector3.up * 0.2f));
        int points = HostGame.Level();
        // Every shot here aims 0.3 above the enemy's position.
        Shoot(enemy.transform.position + Vector3.up * 0.3f);
        Assert.Equal(PLANT_PHASE.AIM_START, tomato.phase);
        HostGame.Run("run 1.5");
        // The shot's 65 points are held while it flies and come back on the hit.
        Assert.Equal(points - 65, HostGame.Level());
        Assert.Equal("1", tomato.ammoInfo.count.text);
        HostGame.Run("run 1");
        // The tomato's splash takes 2.01 of 3.5, leaving 1.49.
        Assert.Equal(3.5f - 2.01f, enemy.health, 3);
        Assert.Equal(points, HostGame.Level());

        HostGame.Run("key Alpha1", "run 1.5");
        Shoot(enemy.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 2.5");
        // The sunflower then takes 0.41, leaving 1.08 for the Alpha2 plant's shot.
        Assert.Equal(3.5f - 2.01f - 0.41f, enemy.health, 3);
        Assert.Equal("5", Plant<SunflowerAG>().ammoInfo.count.text);
        Assert.Equal(PLANT_PHASE.IDLE, tomato.phase);

        HostGame.Run("key Alpha2");
        Shoot(enemy.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 2.5");
        Assert.True(enemy.health <= 0);
        HostGame.Run("run 3");
        // 3 s after its death the enemy is out of BaseEnemy.all.
        Assert.DoesNotContain(enemy, BaseEnemy.all);
    }

    // The pumpkin rests until aimed (it used to jump by itself), jumps to the shelf cell nearest the aim,
    // waits there and blows up the enemy that comes by, then goes home and grows back.
    [Fact]
    public void ThePumpkinJumpsWhereAimedAndBlowsUpAnEnemy()
    {
        Play(6);
        Pumpkin pumpkin = Plant<Pumpkin>();
        Vector3 home = pumpkin.transform.position;
        // For 15 s with no aim the pumpkin stays idle at home.
        HostGame.Run("run 15");
        Assert.Equal(PLANT_PHASE.IDLE, pumpkin.phase);
        Assert.Equal(home, pumpkin.transform.position);
        BaseEnemy enemy = Leftmost();
        Assert.Equal(3.5f, enemy.health);

        int points = HostGame.Level();
        HostGame.Run("key Alpha3");
        Shoot(PathClass.XYToCellCenter(4, 4.5f));
        Assert.Equal(PLANT_PHASE.AIM_START, pumpkin.phase);
        // The jump costs 200 points up front.
        Assert.Equal(points - 200, HostGame.Level());
        HostGame.Run("run 11");
        Assert.Equal(PLANT_PHASE.ATTACK_LOOP, pumpkin.phase);
        // It has landed in column 4, on the cell's center.
        Assert.Equal(PathClass.XToCellCenterX(4), pumpkin.transform.position.x, 3);
        HostGame.Run("run 3");
        Assert.True(enemy.health <= 0);
        Assert.Equal(points + 80, HostGame.Level()); // the shot's 200 back and the kill's 80
        Assert.Equal(PLANT_PHASE.RELOAD_START, pumpkin.phase);
        Assert.Equal(home, pumpkin.transform.position);
        // Back home, it takes up to 19 s to grow back to idle.
        HostGame.Run("run 19");
        Assert.Equal(PLANT_PHASE.IDLE, pumpkin.phase);

        // Waiting at the fertilizer's cell on 2_03, it lets be the gorillas shot dead on their lianas far off.
        Play(63);
        pumpkin = Plant<Pumpkin>();
        HostGame.Run("key Alpha2");
        Shoot(PathClass.XYToCellCenter(2, 4.5f));
        bool fallingWhileWaiting = false;
        // For 210 frames every live gorilla is killed, and each frame the pumpkin's phase is
        // checked while dead ones still exist.
        for (int i = 0; i < 210; i++)
        {
            foreach (GorillaEnemy gorilla in BaseEnemy.all.OfType<GorillaEnemy>().Where(g => g.health > 0).ToArray())
            {
                gorilla.ApplyDamage(gorilla.health);
            }
            Commands.Frames(1);
            // Gorillas that are dead but still in BaseEnemy.all are falling; this records that the
            // pumpkin waited through that.
            fallingWhileWaiting |= pumpkin.phase == PLANT_PHASE.ATTACK_LOOP && BaseEnemy.all.OfType<GorillaEnemy>().Any();
        }
        Assert.True(fallingWhileWaiting);
        // It is still waiting, so no dead gorilla set it off.
        Assert.Equal(PLANT_PHASE.ATTACK_LOOP, pumpkin.phase);
    }

    // The corn has one shot, then reloads through its loop (its AmmoInfo filling back); a shot asked for meanwhile
    // only brings the "reloading" bubble. The RELOAD bonus skips the loop.
    [Fact]
    public void AnEmptyPlantReloadsAndTheReloadBonusSkipsTheLoop()
    {
        Play(38);
        Corn corn = Plant<Corn>();
        Vector3 aim = new Vector3(2f, 1.2f, 0f);
        Shoot(aim);
        HostGame.Run("run 2.5");
        // One shot empties the corn and starts its reload.
        Assert.Equal(PLANT_PHASE.RELOAD_START, corn.phase);
        Assert.Equal("0", corn.ammoInfo.count.text);
        HostGame.Run("run 4");
        float left = corn.ammoInfo.reload.fill;
        // Partway through the loop, the reload fill is between 0.3 and 0.9.
        Assert.InRange(left, 0.3f, 0.9f);
        Shoot(aim);
        // A shot asked for during the reload leaves the phase as it is and shows one bubble.
        Assert.Equal(PLANT_PHASE.RELOAD_LOOP, corn.phase);
        Assert.Single(Object.FindObjectsOfType<BubleText>());
        HostGame.Run("run 4");
        // The fill value drops as the loop runs, and no cob was fired.
        Assert.True(corn.ammoInfo.reload.fill < left);
        Assert.Empty(Object.FindObjectsOfType<CornAmmo>());
        HostGame.Run("run 4.5");
        Assert.Equal(PLANT_PHASE.IDLE, corn.phase);
        Assert.Equal("1", corn.ammoInfo.count.text);

        // With the bonus the corn is idle 2 s after RELOAD_START, its shot back, without going
        // through the loop.
        GameLogic.TakeBonus(BONUS_TYPE.RELOAD);
        Shoot(aim);
        HostGame.Run("run 2.5");
        Assert.Equal(PLANT_PHASE.RELOAD_START, corn.phase);
        HostGame.Run("run 2");
        Assert.Equal(PLANT_PHASE.IDLE, corn.phase);
        Assert.Equal("1", corn.ammoInfo.count.text);
    }

    // With their second upgrades: five peas, each bouncing off its first enemy at 3/4 damage; the cucumber's hit
    // poisons (0.51 a second); every third corn cob is super.
    [Fact]
    public void PeasCucumberAndCornHitTheirOwnWay()
    {
        Play(38, "PEAS=2", "CUCUMBER=2", "CORN=2");
        HostGame.Run("run 9");
        BaseEnemy baron = Enemy<RedBaron>();
        Assert.Equal(8f, baron.health);
        HostGame.Run("key Alpha2");
        Shoot(baron.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 1.3");
        // At upgrade 2 one shot is five peas.
        Assert.Equal(5, Object.FindObjectsOfType<PeasAmmo>().Length);
        HostGame.Run("run 0.5");
        // Three hits of 0.81 each: 8 - 2.43 = 5.57.
        Assert.Equal(8f - 3 * 0.81f, baron.health, 3); // three of the five hit
        // A bounced pea flies on with 0.81 * 0.75 = 0.6075.
        Assert.Contains(Object.FindObjectsOfType<PeasAmmo>(), a => System.Math.Abs(a._damage - 0.81f * 0.75f) < 1e-4f);

        HostGame.Run("key Alpha3");
        Shoot(baron.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 2.5");
        // The cucumber's 2.01 has landed, and the poison may already have taken up to 0.51 more,
        // hence the range.
        float hit = 8f - 3 * 0.81f - 2.01f;
        Assert.InRange(baron.health, hit - 0.51f, hit - 0.2f);
        float poisoned = baron.health;
        HostGame.Run("run 1");
        // After that, exactly 0.51 a second.
        Assert.Equal(poisoned - 0.51f, baron.health, 2);

        HostGame.Run("key Alpha1");
        bool[] super = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            Shoot(new Vector3(-2f, 3f, 0f)); // steeply up, over the enemies
            HostGame.Run("run 1.5");
            super[i] = Object.FindObjectsOfType<CornAmmo>().Single().isSuper;
            // 13 s more lets the corn reload before the next cob.
            HostGame.Run("run 13");
        }
        // Cobs are counted per shot, and only the third is super.
        Assert.Equal(new[] { false, false, true }, super);
    }

    // A baron shot down falls and blows up on what walks below it, not on the parachutist it has just dropped.
    [Fact]
    public void AShotDownBaronFallsPastTheParachutistItDropped()
    {
        Play(61);
        JumpEnemy parachutist = null;
        // Waits up to 2700 frames for a descending parachutist to come within x < 15.
        for (int i = 0; i < 2700 && parachutist == null; i++)
        {
            Commands.Frames(1);
            parachutist = JumpEnemy.all.FirstOrDefault(j => j.IsDescent() && j.transform.position.x < 15f);
        }
        BaseEnemy baron = Enemy<RedBaron>();
        baron.ApplyDamage(baron.health);
        HostGame.Run("run 1");
        // A destroyed Unity object compares equal to null; the baron still exists, dead and
        // falling.
        Assert.True(baron != null && baron.health <= 0);
        // The parachutist's health is still 2.5.
        Assert.Equal(2.5f, parachutist.health);
    }

    // The pepper's ammo flies a parabola and does no harm itself: it leaves a fire that burns what stands in it
    // (1.01 a second) and goes out after 3 s.
    [Fact]
    public void ThePepperLeavesAFireThatBurns()
    {
        Play(61);
        HostGame.Run("run 11");
        BaseEnemy gorilla = Enemy<GorillaEnemy>();
        Assert.Equal(10f, gorilla.health);
        Shoot(gorilla.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 1");
        // After 1 s the ammo still flies and no fire is lit.
        Assert.Empty(Object.FindObjectsOfType<Fire>());
        HostGame.Run("run 1");
        Assert.Empty(Object.FindObjectsOfType<PepperAmmo>());
        // By 2 s the ammo is gone and has left exactly one fire.
        Fire fire = Object.FindObjectsOfType<Fire>().Single();
        float burnt = gorilla.health;
        HostGame.Run("run 1");
        Assert.Equal(burnt - 1.01f, gorilla.health, 2);
        HostGame.Run("run 2.5");
        // The fire is destroyed within 3.5 s of being found, and after that no more damage comes.
        Assert.True(fire == null);
        burnt = gorilla.health;
        HostGame.Run("run 1");
        Assert.Equal(burnt, gorilla.health);
    }

    // Key 4 or the quake button does nothing until the EARTHQUAKE bonus is taken; then six rocks fall on the
    // shelves and crush what they hit (5 damage), once.
    [Fact]
    public void TheEarthquakeBonusDropsRocksOnTheEnemies()
    {
        Play(6);
        HostGame.Run("run 15");
        GameMenu menu = Object.FindObjectsOfType<GameMenu>().Single();
        // Before the bonus, key 4 drops no rock and the button stays hidden.
        HostGame.Run("key Alpha4", "run 1");
        Assert.Empty(Object.FindObjectsOfType<RockAmmo>());
        Assert.False(menu.earthQuakeButton.gameObject.activeSelf);

        GameLogic.TakeBonus(BONUS_TYPE.EARTHQUAKE);
        Assert.True(menu.earthQuakeButton.gameObject.activeSelf);
        BaseEnemy[] enemies = BaseEnemy.all.ToArray();
        HostGame.Run("click GameMenu EarthQuake");
        // The press hides the button, so the quake is set off once.
        Assert.False(menu.earthQuakeButton.gameObject.activeSelf);
        // Rocks fall one at a time: right after the press there is a single one.
        Assert.Single(Object.FindObjectsOfType<RockAmmo>());
        // Key 4 during the quake starts no second one; 3 s later no rock is left.
        HostGame.Run("run 1.5", "key Alpha4", "run 1.5");
        Assert.Empty(Object.FindObjectsOfType<RockAmmo>());
        Assert.Equal(3, enemies.Length);
        // Of the three enemies on the field, two were crushed.
        Assert.Equal(2, enemies.Count(e => e.health <= 0));
    }

    // On a secret level a carrot bomber drops gadget boxes; one that walks its way back to the left gives a plant
    // its gadget: more ammo, a shorter reload and more damage (CONST's *_SECRET_* tables), the peas' pellets too.
    [Fact]
    public void ACarrotBoxBroughtHomeGivesAPlantItsGadget()
    {
        Play(36);
        Cucumber cucumber = Plant<Cucumber>();
        Assert.Equal(0, cucumber.GetGadgetLevel());
        // Waits up to 60 s for a box to be brought home.
        for (int i = 0; i < 60 && CarrotBox.takenBox.Count == 0; i++)
        {
            HostGame.Run("run 1");
        }
        Assert.Equal(new[] { CARROT_BOX_TYPE.GADGET }, CarrotBox.takenBox);
        Assert.Equal(1, cucumber.GetGadgetLevel());
        // Gadget level 1 adds to the base 2 shots and takes from the base 10 reload loops; entry 0
        // of each table is level 1's.
        Assert.Equal(2 + CONST.CUCUMBER_SECRET_ADD_AMMO[0], cucumber.param.ammoCount);
        Assert.Equal(10 - CONST.CUCUMBER_SECRET_SAVING_CHARGE_COUNT[0], cucumber.param.reloadLoopCount);
        Assert.Equal("3", cucumber.ammoInfo.count.text);
        HostGame.Run("key Alpha2");
        Shoot(new Vector3(-2f, 3f, 0f));
        HostGame.Run("run 1.5");
        // The base cucumber damage of 1.51 plus the gadget's.
        Assert.Equal(1.51f + CONST.CUCUMBER_SECRET_ADD_DAMAGE[0], Object.FindObjectsOfType<CucumberAmmo>().Single()._damage, 3);

        // Index 0 gives the gadget to the first slot's plant, here the peas.
        GameLogic.TakeGadget(0); // what a box for the first slot gives
        HostGame.Run("key Alpha1");
        Shoot(new Vector3(-2f, 3f, 0f));
        HostGame.Run("run 1.5");
        // Every pellet gets the added damage, and there are still five of them.
        Assert.All(Object.FindObjectsOfType<PeasAmmo>(), a => Assert.Equal(0.61f + CONST.PEAS_SECRET_ADD_DAMAGE[0], a._damage, 3));
        Assert.Equal(5, Object.FindObjectsOfType<PeasAmmo>().Length);

        // A box on its way lights the glow of the slot it carries its gadget to (on 1_15 the second box's is the second).
        Play(45);
        // _target is private on JumpEnemy and is read by reflection; if it is renamed, GetField
        // returns null and this test throws.
        FieldInfo target = typeof(JumpEnemy).GetField("_target", BindingFlags.NonPublic | BindingFlags.Instance);
        List<int[]> lit = new List<int[]>();
        for (int i = 0; i < 36; i++)
        {
            HostGame.Run("run 1");
            // Each second, each glowing box gives its target slot and the index of its lit glow.
            lit.AddRange(CarrotBox.all.Where(b => b.glows.Any(g => g.activeSelf)).Select(b => new[] { (int)target.GetValue(b), System.Array.FindIndex(b.glows, g => g.activeSelf) }));
        }
        // At least one box is headed for a slot other than 0, so the check below is not met by
        // zeros alone.
        Assert.Contains(lit, l => l[0] != 0);
        // The lit glow is always the target slot's one.
        Assert.All(lit, l => Assert.Equal(l[0], l[1]));
    }

    // Level 8 lends the sunflower its second upgrade after 30 s of play: the game pauses on the offer, and once it is
    // closed the sunflower's shots hit harder (0.61) and bounce on; the bought level stays as it was.
    [Fact]
    public void TheTemporaryUpgradeLendsTheSunflowerItsSecondUpgrade()
    {
        Play(8);
        // At 26 s the offer has not come; by 29 s it has.
        HostGame.Run("run 26");
        Assert.Equal(0, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        HostGame.Run("run 3");
        Assert.IsType<TempUpgradeMenu>(BaseMenu.activePopupMenu);
        Assert.True(GameLogic.isPause);
        Assert.Equal(UPGRADE_ENTITY.SUNFLOWER, Upgrade.tempUpgrade);
        // The loan shows as level 2, while PlayerPrefs still holds the bought 0.
        Assert.Equal(2, Upgrade.GetValue(UPGRADE_ENTITY.SUNFLOWER));
        Assert.Equal(0, PlayerPrefs.GetInt("upgrade_SUNFLOWER"));

        HostGame.Run("click TempUpgradeMenu Cancel");
        Assert.False(GameLogic.isPause);
        BaseEnemy enemy = Leftmost();
        HostGame.Run("key Alpha1");
        Shoot(enemy.transform.position + Vector3.up * 0.3f);
        HostGame.Run("run 1.3");
        SunflowerAmmo ammo = Object.FindObjectsOfType<SunflowerAmmo>().Single();
        Assert.Equal(0.61f, ammo._damage, 3);
        // Waits up to 30 frames for the hit.
        for (int i = 0; i < 30 && enemy.health == 3.5f; i++)
        {
            Commands.Frames(1);
        }
        Assert.Equal(3.5f - 0.61f, enemy.health, 3);
        Assert.True(ammo != null); // it bounces off instead of going
    }

    // On the Dyson level a carrot bomber drops coin boxes once the enemy list is through; the player keeps the
    // walkers off (each idle plant shoots the leftmost every half second) and each box brought home pays 10 coins.
    [Fact]
    public void ACoinBoxBroughtHomePaysCoins()
    {
        Play(74);
        for (int i = 0; i < 180 && CarrotBox.takenBox.Count == 0; i++)
        {
            BasePlant[] plants = Object.FindObjectsOfType<BasePlant>();
            for (int p = 0; p < plants.Length; p++)
            {
                // Boxes, bombers, the Dyson and plates are left alone; only live walkers within
                // 4.5 of the center are shot, leftmost first.
                BaseEnemy enemy = BaseEnemy.all.Where(e => !(e is CarrotBox || e is CarrotBomber || e is Dyson || e is PlateEnemy) && e.health > 0 && Mathf.Abs(e.transform.position.x) < 4.5f).OrderBy(e => e.transform.position.x).FirstOrDefault();
                if (enemy != null && plants[p].phase == PLANT_PHASE.IDLE)
                {
                    HostGame.Run("key Alpha" + (p + 1));
                    Shoot(enemy.transform.position + Vector3.up * 0.3f);
                }
            }
            HostGame.Run("run 0.5");
        }
        Assert.Equal(new[] { CARROT_BOX_TYPE.COINS }, CarrotBox.takenBox);
        // The coin count is read from the level's _coinsCoins field.
        Assert.Equal(10, HostGame.Level("_coinsCoins"));
    }
}
