/*
 * Checks that the level files copied beside the test binaries parse into GameLevel as the game
 * expects. The first test reads the intro's plants, shelves, boss and first enemy line, parses a
 * full EnemyAppearance line and its ToString round trip, and reads fractional boss health under a
 * culture that writes decimal commas. The second walks every shipped .txt file and checks for a
 * plant, shelves, something to fight and defined enemy and boss types. It then matches each
 * level's boss against the CONST rules for the location and number taken from the file name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class LevelDataTests
{
    static string LevelsDir
    {
        // The folder is resolved under the test run's base directory, so the level files must be
        // copied to the build output.
        get { return Path.Combine(AppContext.BaseDirectory, "Levels"); }
    }

    [Fact]
    public void IntroLevelParsesWithItsEnemyLines()
    {
        GameLevel level = new GameLevel();
        level.FromString(File.ReadAllText(Path.Combine(LevelsDir, "intro.txt")));

        Assert.Equal(new[] { PLANT_TYPE.SUNFLOWER, PLANT_TYPE.TOMATO, PLANT_TYPE.NONE }, level.plants);
        Assert.Equal(3, level.shelfPositions.Length);
        Assert.Equal(BOSS_TYPE.KING, level.bossType);
        EnemyAppearance wave = level.enemyAppearances[0];
        Assert.Equal(ENEMY_TYPE.WAVE, wave.enemyType);
        Assert.Equal(3f, wave.deltaTime);
        Assert.Equal(1f, wave.speedScale);
        Assert.False(wave.waitForDeath);

        // The fields in order are type, delta time, speed scale, boss health and wait-for-death;
        // they are boxed into one array so a single assertion compares all five.
        EnemyAppearance full = new EnemyAppearance("HEAVY_INFANTRY 4 1.5 0.25 True");
        Assert.Equal(new object[] { ENEMY_TYPE.HEAVY_INFANTRY, 4f, 1.5f, 0.25f, true }, new object[] { full.enemyType, full.deltaTime, full.speedScale, full.bossHealth, full.waitForDeath });
        // Printing a parsed line and parsing the print again must give the same text.
        Assert.Equal(full.ToString(), new EnemyAppearance(full.ToString()).ToString());

        // A device that writes 0,75 reads the files' 0.75 all the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is restored in finally so that later tests in the same process keep the
        // original one.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            level.FromString(File.ReadAllText(Path.Combine(LevelsDir, "0_01.txt")));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // Only lines with a positive boss health are counted: 0_01 must hold exactly two, 0.75
        // then 0.5.
        Assert.Equal(new[] { 0.75f, 0.5f }, level.enemyAppearances.Where(e => e.bossHealth > 0).Select(e => e.bossHealth));
    }

    [Fact]
    public void EveryShippedLevelParsesAndIsWinnable()
    {
        string[] files = Directory.GetFiles(LevelsDir, "*.txt");
        // The count pins the shipped set, so adding or removing a level file fails here.
        Assert.Equal(92, files.Length);
        BOSS_TYPE[] mapBosses = { BOSS_TYPE.DEFAULT, BOSS_TYPE.DRACULA, BOSS_TYPE.ZOMBOPOLEON, BOSS_TYPE.DYSON, BOSS_TYPE.KING };
        foreach (string file in files)
        {
            GameLevel level = new GameLevel();
            level.FromString(File.ReadAllText(file));
            string name = Path.GetFileNameWithoutExtension(file);
            Assert.True(Array.Exists(level.plants, p => p > PLANT_TYPE.NONE), name);
            Assert.DoesNotContain((PLANT_TYPE)(-1), level.plants);
            Assert.True(level.shelfPositions.Length > 0, name);
            // A level needs enemy lines, a boss or bonus chances, so that it is not empty.
            Assert.True(level.enemyAppearances.Length > 0 || level.bossType != BOSS_TYPE.NONE || level.bonusChanses.totalCount > 0, name);
            foreach (EnemyAppearance e in level.enemyAppearances)
                Assert.True(Enum.IsDefined(typeof(ENEMY_TYPE), e.enemyType) && e.enemyType != ENEMY_TYPE.NONE, name);
            Assert.True(Enum.IsDefined(typeof(BOSS_TYPE), level.bossType), name);
            if (name == "intro")
                continue;
            // A name such as "2_15" gives location 2 from its first character and number 15 from
            // index 2 on.
            int location = name[0] - '0', number = int.Parse(name.Substring(2));
            foreach (BOSS_TYPE boss in mapBosses)
                Assert.True((level.bossType == boss) == (CONST.MUST_BOSS_DIE(boss, location, number) || CONST.MUST_BOSS_RETIRE(boss, location, number)), name);
        }
    }
}
