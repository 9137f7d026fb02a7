/*
 * Holds one level's configuration and reads and writes it as sectioned text: a line equal to a
 * FILE_MODE name starts a section, and the lines after it are parsed by that section's rules.
 * ToString writes the sections in a fixed order and leaves out empty entries. FromString walks the
 * lines, changing section on a header and otherwise handing the line to that section's parser;
 * repeated sections are collected into lists that replace the arrays at the end. Clear resets
 * every field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

[Serializable]
public class GameLevel
{
    public BonusChanses bonusChanses;
    public EnemyAppearance[] enemyAppearances;
    public EnemyAppearance[] enemyLoopAppearances;
    public ShelfPosition[] shelfPositions;
    public ShelfStuff[] shelfStuffs;
    public KamikazeParameter kamikazeParameter;
    public int carrotKillCount;
    public DescentParameter descentParameter;
    public BOSS_TYPE bossType;
    public PLANT_TYPE[] plants = new PLANT_TYPE[3];
    public int fog;
    public FrogParameter frogParameter;
    public float boxPoints;
    public GoodPilotParameter goodPilotParameter = new GoodPilotParameter();

    public float bossHealth;
    public float bossSpeed;

    public GameLevel()
    {
        Clear();
    }

    public void Clear()
    {
        plants = new PLANT_TYPE[3];
        bonusChanses = new BonusChanses();
        descentParameter = new DescentParameter();
        kamikazeParameter = new KamikazeParameter();
        goodPilotParameter = new GoodPilotParameter();
        carrotKillCount = 0;
        enemyAppearances = new EnemyAppearance[0];
        enemyLoopAppearances = new EnemyAppearance[0];
        bossType = BOSS_TYPE.NONE;
        shelfPositions = new ShelfPosition[0];
        shelfStuffs = new ShelfStuff[0];
        fog = 0;
        frogParameter = new FrogParameter();
        boxPoints = 0;
        bossHealth = 0;
        bossSpeed = 0;
    }

    public override string ToString()
    {
        string value = string.Empty;
        value += FILE_MODE.PLANTS.ToString() + "\n";
        value += plants[0].ToString() + " " + plants[1].ToString() + " " + plants[2].ToString() + "\n";
        value += FILE_MODE.BONUS_CHANCES.ToString() + "\n";
        value += bonusChanses.ToString() + "\n";
        value += FILE_MODE.SHELF_POSITIONS.ToString() + "\n";
        // Shelf positions of zero width, unnamed shelf stuff and appearances of type NONE are not
        // written.
        foreach (var i in shelfPositions)
        {
            if (i.width != 0)
                value += i.ToString() + "\n";
        }
        value += FILE_MODE.SHELF_STUFF.ToString() + "\n";
        foreach (var i in shelfStuffs)
        {
            if (!string.IsNullOrEmpty(i.name))
                value += i.ToString() + "\n";
        }
        value += FILE_MODE.DESCENT_PARAMETER.ToString() + "\n";
        value += descentParameter.ToString() + "\n";
        value += FILE_MODE.KAMIKAZE_PARAMETER.ToString() + "\n";
        value += kamikazeParameter.ToString() + "\n";
        value += FILE_MODE.GOOD_PILOT_PARAMETER.ToString() + "\n";
        value += goodPilotParameter.ToString() + "\n";
        value += FILE_MODE.CARROT_PARAMETER.ToString() + "\n";
        value += carrotKillCount.ToString() + "\n";
        value += FILE_MODE.ENEMY_APPEARANCE.ToString() + "\n";
        foreach (var i in enemyAppearances)
        {
            if(i.enemyType != ENEMY_TYPE.NONE)
                value += i.ToString() + "\n";
        }
        // Loop appearances are written only when there is a boss, matching FromString, which drops
        // them when bossType is NONE.
        if (bossType != BOSS_TYPE.NONE)
        {
            value += FILE_MODE.ENEMY_LOOP_APPEARANCE.ToString() + "\n";
            foreach (var i in enemyLoopAppearances)
            {
                if (i.enemyType != ENEMY_TYPE.NONE)
                    value += i.ToString() + "\n";
            }
        }
        value += FILE_MODE.BOSS_TYPE.ToString() + "\n";
        value += bossType.ToString();
        // Health and speed follow the boss name on the same line only when a boss is set and
        // either value is positive, as in a name followed by "100 2".
        if(bossType != BOSS_TYPE.NONE)
            if(bossHealth > 0 || bossSpeed > 0)
                value += " " + bossHealth.ToString() + " " + bossSpeed.ToString();

        value += "\n";
        // The fog section is written only when fog is on. On reading, the header alone sets fog to
        // 1.
        if (fog > 0)
            value += FILE_MODE.FOG.ToString() + "\n" + fog.ToString() + "\n";
        value += FILE_MODE.FROG.ToString() + "\n";
        value += frogParameter.ToString() + "\n";
		value += FILE_MODE.BOX_POINTS.ToString() + "\n";
		// Box points come last, with no trailing newline.
		value += boxPoints;
        return value;
    }

    public void FromString(string data)
    {
        FILE_MODE fileMode = FILE_MODE.DEFAULT;
        // Splits on both \n and \r, so CRLF text yields blank entries, which the length check
        // skips.
        string[] parameters = data.Split("\n\r".ToCharArray());
        List<EnemyAppearance> enemyAppearances = new List<EnemyAppearance>();
        List<EnemyAppearance> enemyLoopAppearances = new List<EnemyAppearance>();
        List<ShelfPosition> shelfPositions = new List<ShelfPosition>();
        List<ShelfStuff> shelfStuffs = new List<ShelfStuff>();
        // Only fog is reset here. Every other field keeps its earlier value unless its section
        // appears.
        fog = 0;
        foreach (var i in parameters)
        {
            if (i.Length > 0)
            {
                int k;
                // A header must equal a FILE_MODE name exactly, tried from value 1 up to COUNT. k
                // reaching COUNT marks a data line.
                for (k = 1; k < (int)FILE_MODE.COUNT; k++)
                {
                    if (i == ((FILE_MODE)k).ToString())
                    {
                        fileMode = (FILE_MODE)k;
                        if (fileMode == FILE_MODE.FOG)
                        {
                            fog = 1;
                        }
                        break;
                    }
                }
                if (k == (int)FILE_MODE.COUNT)
                {
                    // Data lines are cut at the first '/' and split on spaces. p[0] is read for
                    // every data line, so each one needs a token before any '/'.
                    string[] p = i.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    string value = p[0];
                    // Lines before the first header stay in the starting mode, which no case
                    // handles, so they are ignored.
                    switch (fileMode)
                    {
                        case FILE_MODE.PLANTS:
                            // Up to three plant names are read, and slots the line omits become
                            // NONE.
                            for (int j = 0; j < 3; j++)
                            {
                                if (p.Length > j)
                                {
                                    plants[j] = (PLANT_TYPE)StringExt.EnumParse<PLANT_TYPE>(p[j]);
                                }
                                else
                                {
                                    plants[j] = PLANT_TYPE.NONE;
                                }
                            }
                            break;
                        case FILE_MODE.BONUS_CHANCES:
                            // One-line sections replace their whole object, so a repeated line
                            // keeps the last one; shelf and appearance sections append each line.
                            bonusChanses = new BonusChanses(i);
                            break;
                        case FILE_MODE.SHELF_POSITIONS:
                            shelfPositions.Add(new ShelfPosition(i));
                            break;
                        case FILE_MODE.SHELF_STUFF:
                            shelfStuffs.Add(new ShelfStuff(i));
                            break;
                        case FILE_MODE.DESCENT_PARAMETER:
                            descentParameter = new DescentParameter(i);
                            break;
                        case FILE_MODE.KAMIKAZE_PARAMETER:
                            kamikazeParameter = new KamikazeParameter(i);
                            break;
                        case FILE_MODE.GOOD_PILOT_PARAMETER:
                            goodPilotParameter = new GoodPilotParameter(i);
                            break;
                        case FILE_MODE.CARROT_PARAMETER:
                            // Carrot, fog and box values parse the raw line, so unlike the other
                            // sections they cannot carry a trailing '/' comment.
                            carrotKillCount = int.Parse(i);
                            break;
                        case FILE_MODE.ENEMY_APPEARANCE:
                            enemyAppearances.Add(new EnemyAppearance(i));
                            break;
                        case FILE_MODE.ENEMY_LOOP_APPEARANCE:
                            enemyLoopAppearances.Add(new EnemyAppearance(i));
                            break;
                        case FILE_MODE.BOSS_TYPE:
                            bossType = (BOSS_TYPE)StringExt.EnumParse<BOSS_TYPE>(value);
                            if(p.Length > 1)
                                bossHealth = Single.Parse(p[1], CultureInfo.InvariantCulture);
                            if (p.Length > 2)
                                bossSpeed = Single.Parse(p[2], CultureInfo.InvariantCulture);
                            break;
                        case FILE_MODE.FOG:
                            // An explicit value overrides the 1 set by the header.
                            fog = int.Parse(i);
                            break;
                        case FILE_MODE.FROG:
                            frogParameter = new FrogParameter(i);
                            break;
                        case FILE_MODE.BOX_POINTS:
                            boxPoints = Single.Parse(i, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
        }
        this.shelfPositions = shelfPositions.ToArray();
        this.shelfStuffs = shelfStuffs.ToArray();
        this.enemyAppearances = enemyAppearances.ToArray();
        this.enemyLoopAppearances = bossType == BOSS_TYPE.NONE ? new EnemyAppearance[0] : enemyLoopAppearances.ToArray();

        // With a boss or any enemy appearances, the bonus totalCount is zeroed; otherwise the
        // silver and gold coin counts are zeroed.
        if(bossType != BOSS_TYPE.NONE || enemyAppearances.Count > 0)
            bonusChanses.totalCount = 0;
        else
        {
            bonusChanses.coinSilverCount = 0;
            bonusChanses.coinGoldCount = 0;
        }
    }
}
