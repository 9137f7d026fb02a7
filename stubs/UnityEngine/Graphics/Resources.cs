// Stand-in for Unity: loading from Resources gives blank placeholders named after the path, but a text asset
// whose file Resources/<path>.txt ships beside the program; text assets.
using System;
using System.IO;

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
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            Object o = systemTypeInstance == typeof(TextAsset) && File.Exists(file) ? new TextAsset(File.ReadAllText(file)) : (Object)Activator.CreateInstance(systemTypeInstance, true);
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
