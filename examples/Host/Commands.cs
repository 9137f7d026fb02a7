// The host's commands: run SECONDS; tap|drag|release X Y; key NAME; click COMPONENT METHOD [ARG]; press BUTTON;
// pause on|off; show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Turns each text line into simulated input or inspection: Run parses the words, then sends
/// pointer events, calls methods by reflection, invokes button listeners or prints state, and most
/// commands then step frames through EngineHost at a fixed step. The only state kept from one line
/// to the next is whether a drag is in progress.
/// </summary>
public static class Commands
{
    /// <summary>
    /// The fixed frame step in seconds; run turns seconds into a count of these frames.
    /// </summary>
    public const float Frame = 1f / 30f;
    /// <summary>
    /// Set by drag and cleared by release, so the first drag sends OnPointerDown and every later
    /// drag sends OnMove.
    /// </summary>
    static bool _pressed;

    public static void Run(string line)
    {
        // Removing empty entries lets several spaces separate words without producing blank words.
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without being echoed and without
        // running a frame.
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return;
        }
        Console.WriteLine("> " + line.Trim());
        switch (w[0])
        {
            case "run":
                // Seconds are divided by the frame step and rounded, with a floor of one frame:
                // "run 1" runs 30 frames, "run 0.5" runs 15, and "run 0" still runs 1. The
                // invariant culture makes a dot the decimal separator.
                Frames(Mathf.Max(1, Mathf.RoundToInt(float.Parse(w[1], CultureInfo.InvariantCulture) / Frame)));
                break;
            case "tap":
                Pointer("OnPointerDown", w);
                Pointer("OnPointerUp", w);
                break;
            case "drag":
                Pointer(_pressed ? "OnMove" : "OnPointerDown", w);
                _pressed = true;
                break;
            case "release":
                Pointer("OnMove", w);
                // Release first moves the pointer to the given point, then lifts it and clears the
                // drag flag.
                Pointer("OnPointerUp", w);
                _pressed = false;
                break;
            case "key":
                // The key name must match a KeyCode member exactly; Enum.Parse throws for any
                // other name.
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Frames(1);
                break;
            case "click":
                Click(w[1], w[2], w.Length > 3 ? w[3] : null);
                break;
            case "press":
                Press(w[1]);
                break;
            case "pause":
                EngineHost.Pause(w[1] == "on");
                Frames(1);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            EngineHost.RunFrame(Frame);
        }
    }

    // What the game scene's EventTrigger does: hands the pointer to PlantControl's handlers, then a frame runs.
    static void Pointer(string handler, string[] w)
    {
        // Only the first PlantControl found gets the event; with none, the event is dropped but
        // the frame still runs.
        PlantControl plants = Object.FindObjectsOfType<PlantControl>().FirstOrDefault();
        if (plants != null)
        {
            PointerEventData data = new PointerEventData(null);
            data.button = PointerEventData.InputButton.Left;
            data.position = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
            // The handler is found by name among PlantControl's public methods and gets the event
            // as its only argument.
            typeof(PlantControl).GetMethod(handler).Invoke(plants, new object[] { data });
        }
        Frames(1);
    }

    // What a UI button's onClick does: calls the public method on the active component of that type.
    public static void Click(string component, string method, string arg)
    {
        // The name is looked up first as a full type name in the game's assembly, then among
        // UnityEngine.UI types, so "Slider" resolves to UnityEngine.UI.Slider.
        Type type = typeof(GameLogic).Assembly.GetType(component) ?? typeof(Text).Assembly.GetType("UnityEngine.UI." + component);
        Component target = type == null ? null : Active(type).FirstOrDefault();
        // The method must match by name and by arity: no parameters without an argument, one
        // parameter with it. Among several matches, the first returned wins.
        MethodInfo m = target == null ? null : type.GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null)
        {
            Console.WriteLine("no active " + component + "." + method);
            return;
        }
        // The text argument is converted to the parameter's type before the call.
        object[] args = arg == null ? new object[0] : new[] { Parse(arg, m.GetParameters()[0].ParameterType) };
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            // As in Unity, an exception in a button's handler is logged and the game goes on.
            Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
        }
        // A frame runs after the call, whether or not the handler threw.
        Frames(1);
    }

    // A button wired in the scene: runs the onClick listeners of the active, interactable button of that name.
    static void Press(string name)
    {
        // Matches the GameObject's name and requires interactable; the first such button found
        // wins.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
        if (button == null)
        {
            Console.WriteLine("no active button " + name);
            return;
        }
        button.onClick.Invoke();
        Frames(1);
    }

    static object Parse(string arg, Type type)
    {
        // Enums take a member name; other types go through Convert in the invariant culture, so
        // "3" for an int parameter becomes 3.
        return type.IsEnum ? Enum.Parse(type, arg) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    static Component[] Active(Type type)
    {
        // FindObjectsOfType<T> is closed over the runtime type by reflection; the cast to
        // Component[] holds through array covariance, so the type must derive from Component.
        return (Component[])typeof(Object).GetMethod("FindObjectsOfType").MakeGenericMethod(type).Invoke(null, null);
    }

    public static void Show()
    {
        Console.WriteLine("menu: " + Name(BaseMenu.activeMenu) + "  popup: " + Name(BaseMenu.activePopupMenu));
        Console.WriteLine("coins: " + Upgrade.GetCoins() + "  medals: " + Upgrade.GetMedals() + "  lives: " + Upgrade.GetLifes());
        foreach (GameLogic game in Object.FindObjectsOfType<GameLogic>())
        {
            // The level's points come from the non-public instance field _levelPoints, read by
            // reflection.
            object points = typeof(GameLogic).GetField("_levelPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            Console.WriteLine("level: " + GameLogic.levelLocationNumber + "  points: " + points);
        }
        // Every Text found with non-empty text is printed by object name, with newlines shown as "
        // / ".
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            if (!string.IsNullOrEmpty(t.text))
            {
                Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " / "));
            }
        }
    }

    static string Name(BaseMenu menu)
    {
        // Prints "-" when no menu is set, otherwise the menu's class name.
        return menu == null ? "-" : menu.GetType().Name;
    }
}
