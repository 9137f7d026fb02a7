using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using UnityEngine.SceneManagement;

// The game as the host runs it: a new game (an empty PlayerPrefs file, Upgrade's values loaded again, nothing left
// from the test before), started at scene 0 with the host's scenes, then driven with the host's own commands.
public static class HostGame
{
    // The PlayerPrefs file of the last new game; the next new game deletes it.
    static string lastFile;

    // The test device speaks English unless a test sets another LANG.
    static HostGame()
    {
        // The static constructor runs before any member is first used, so every test sees this
        // LANG unless the test sets another.
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
    }

    public static void NewGame(params string[] prefs)
    {
        if (lastFile != null)
        {
            // The first new game has no earlier file to delete.
            File.Delete(lastFile);
        }
        // A new, unique file for each game, so no test reads another's PlayerPrefs.
        lastFile = Path.Combine(Path.GetTempPath(), "apvdz-" + Guid.NewGuid().ToString("N") + ".txt");
        // Set before the keys below, so they are written to the new file and not the old one.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", lastFile);
        foreach (string key in prefs)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        // Restart comes after the keys are set, so Upgrade and the rest load them.
        Restart();
        // UnityEngine.Random's static initializer runs again, resetting the seed.
        Reinitialize(typeof(UnityEngine.Random));
        Reinitialize(typeof(JumpEnemy));
        // Only root objects are destroyed, which takes their children with them; a destroyed
        // object compares equal to null in Unity, hence the check.
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (g != null && g.transform.parent == null)
            {
                UnityEngine.Object.DestroyImmediate(g);
            }
        }
        // The scenes must be registered before scene 0 can load.
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
    }

    // A new run of the game on the same PlayerPrefs file: the file is read again, Upgrade, Discount and the sound switch
    // load their values, the device's language is read, and what a new process starts without is reset: the menu
    // "interface" opens, the map's animations, new achievements, the listener's volume. (The detour through
    // file + "_none" only reads: no such file is written.)
    public static void Restart()
    {
        string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file + "_none");
        PlayerPrefs.HasKey("coins");
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file);
        Reinitialize(typeof(Upgrade));
        Reinitialize(typeof(Discount));
        Reinitialize(typeof(Localization_APvDZ));
        AudioListener.volume = 1f;
        Reinitialize(typeof(SoundMusic));
        MenuController.startMenuIndex = 0;
        LevelSelectMenu.needMove = false;
        CameraHorFOV.needAnim = false;
        APvDZ_Progress.newAchievements.Clear();
    }

    // Runs a type's static initializer again: stored values, the seed, the first walker's shelf, as a new process has them.
    static void Reinitialize(Type type)
    {
        // Owned by the type, with visibility checks skipped, so the method may call its private
        // static initializer directly.
        DynamicMethod cctor = new DynamicMethod("Restart", null, Type.EmptyTypes, type, true);
        ILGenerator il = cctor.GetILGenerator();
        il.Emit(OpCodes.Call, type.TypeInitializer);
        il.Emit(OpCodes.Ret);
        ((Action)cctor.CreateDelegate(typeof(Action)))();
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
    }

    // A returning player (the intro seen, and the PlayerPrefs keys given set to 1) in level N of the map, played from
    // the map through its briefing.
    public static void PlayLevel(int level, params string[] prefs)
    {
        PlayLevel(level, null, prefs);
    }

    // The same, with what the player does first at the main menu (e.g. upgrades bought, videos watched).
    public static void PlayLevel(int level, Action atTheMenu, params string[] prefs)
    {
        // was_intro comes first, so Play opens the map and not the tutorial.
        NewGame(new[] { "was_intro" }.Concat(prefs).ToArray());
        Run("run 3");
        if (atTheMenu != null)
        {
            atTheMenu();
        }
        Run("click MainMenu Play", "click LevelSelectMenu PlayLevel " + level, "click BriefingMenu Play", "run 4");
    }

    // Where a point of the world shows on the screen, "X Y" in pixels: the inverse of PlantControl's mapping.
    public static string Screen(Vector3 world)
    {
        // World (0, 0) shows at the screen's centre; with a pixelSize of 0.01, world x = 1 lands
        // 100 px right of it.
        Vector2 p = (Vector2)world / BaseMenu.pixelSize + new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height) * 0.5f;
        return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
    }

    public static void Tap(Vector3 world)
    {
        Run("tap " + Screen(world));
    }

    // A value GameLogic keeps to itself, e.g. the level's points (_levelPoints).
    public static int Level(string field = "_levelPoints")
    {
        // Reads the private instance field on the first GameLogic found; with no GameLogic in the
        // scene the indexing throws.
        return (int)typeof(GameLogic).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectsOfType<GameLogic>()[0]);
    }
}
