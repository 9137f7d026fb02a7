using System;
using System.Globalization;

// One line of a level's enemy list: "TYPE deltaTime [speedScale] [bossHealth] [waitForDeath]".
public class EnemyAppearance
{
    public ENEMY_TYPE enemyType;
    public float deltaTime;         // delay before the next line
    public float speedScale;
    public float bossHealth;        // the next line comes early once the boss's health share drops below this
    public bool waitForDeath;       // the next line waits until the field is (nearly) clear

    public EnemyAppearance(string data)
    {
        // The char array splits on every single '/', so a comment starts at the first slash. A
        // blank line leaves p empty and p[0] throws.
        string[] p = data.Split("//".ToCharArray())[0].Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        enemyType = (ENEMY_TYPE)StringExt.EnumParse<ENEMY_TYPE>(p[0]);
        // Optional fields default to a delay of 0, a speed scale of 1, a boss threshold of 0 and
        // no waiting. Numbers use invariant culture, so "1.5" parses the same in any locale.
        deltaTime = p.Length > 1 ? Single.Parse(p[1], CultureInfo.InvariantCulture) : 0;
        speedScale = p.Length > 2 ? Single.Parse(p[2], CultureInfo.InvariantCulture) : 1;
        bossHealth = p.Length > 3 ? Single.Parse(p[3], CultureInfo.InvariantCulture) : 0;
        waitForDeath = p.Length > 4 && Boolean.Parse(p[4]);
    }

    /// <summary>
    /// Writes all five fields, defaults included, in the order the constructor reads them.
    /// </summary>
    public override string ToString()
    {
        string value = string.Empty;
        value += enemyType.ToString() + " ";
        value += deltaTime.ToString() + " ";
        value += speedScale.ToString() + " ";
        value += bossHealth.ToString() + " ";
        value += waitForDeath.ToString();
        return value;
    }
}
