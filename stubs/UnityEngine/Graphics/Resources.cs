// Stand-in for Unity: loading from Resources gives blank placeholders named after the path; text assets.
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset() : this("") { }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public sealed class Resources
    {
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }

        // The atlas's parts are unknown here, so there are none.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
