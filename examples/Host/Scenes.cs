// Builds, in code, each scene the game loads, as the Unity scenes would hold them: the game's own components on
// GameObjects with their serialized fields filled; art, sound and plain UI parts are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        EngineHost.buildScenes = new[] { "splash", "interface", "02_back_0", "02_back_1", "02_back_2", "02_back_3", "02_game", "04_intro", "05_final" };
        EngineHost.sceneLoader = Load;
    }

    static void Load(string name)
    {
        Debug.Log("scene " + name);
        if (name.StartsWith("02_back_"))
        {
            Back(int.Parse(name.Substring(8)));
            return;
        }
        switch (name)
        {
            case "splash": Splash(); break;
            case "interface": Interface(); break;
            case "02_game": Game(); break;
            case "04_intro": Cutscene(false); break;
            case "05_final": Cutscene(true); break;
            default: throw new ArgumentException("no scene " + name);
        }
    }

    // A GameObject, under a parent if one is given; under a UI object (RectTransform) it is a UI object too.
    public static GameObject Obj(string name, Transform parent = null)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            if (parent is RectTransform)
            {
                o.AddComponent<RectTransform>();
            }
            o.transform.SetParent(parent, false);
        }
        return o;
    }

    // A GameObject holding one component of the game's, its plain UI and art fields filled with placeholders.
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Add<T>(Obj(name, parent));
    }

    public static T Add<T>(GameObject o) where T : Component
    {
        T c = o.AddComponent<T>();
        Fill(c);
        return c;
    }

    // An inactive holder: prefabs kept under it get no messages until Instantiate makes an active clone.
    public static Transform Holder(string name)
    {
        GameObject o = new GameObject(name);
        o.SetActive(false);
        return o.transform;
    }

    // The one generic helper: every empty serialized field of an engine type gets a blank placeholder
    // (a child object for components and GameObjects, a new asset for art and sound, empty arrays).
    public static void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && f.GetValue(c) == null)
                {
                    object v = Blank(f.FieldType, f.Name, c.transform);
                    if (v != null)
                    {
                        f.SetValue(c, v);
                    }
                }
            }
        }
    }

    static object Blank(Type type, string name, Transform parent)
    {
        if (type.IsArray)
        {
            return type.GetElementType().Assembly == typeof(GameObject).Assembly ? Array.CreateInstance(type.GetElementType(), 0) : null;
        }
        if (type.Assembly != typeof(GameObject).Assembly)
        {
            return null;
        }
        if (type == typeof(GameObject))
        {
            return Obj(name, parent);
        }
        if (type == typeof(Transform))
        {
            return Obj(name, parent).transform;
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return type.IsAbstract ? null : Obj(name, parent).AddComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        return null;
    }
}
