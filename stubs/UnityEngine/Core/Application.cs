// Stand-in for Unity: Application and SceneManager (scene loads go to the loader the host registers).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Italian,
        Japanese,
        Korean,
        Russian,
        Spanish,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    public sealed class Application
    {
        // The device's language: this machine's language setting, the LANG environment variable (de_DE.UTF-8: German).
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = System.Environment.GetEnvironmentVariable("LANG") ?? "";
                // Unity asks the operating system and can name many more languages; here any LANG
                // prefix outside these nine gives Unknown.
                switch (lang.Length < 2 ? lang : lang.Substring(0, 2))
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "ru": return SystemLanguage.Russian;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static NetworkReachability internetReachability
        {
            // Always NotReachable here; Unity reports the device's actual network state.
            get { return NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
            // Only logs here; Unity opens the URL.
            Debug.Log("OpenURL: " + url);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.QueueLoad(name, false);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Engine.QueueLoad(EngineHost.buildScenes[index], false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            return Engine.QueueLoad(name, true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Application.LoadLevelAsync(sceneBuildIndex);
        }
    }
}
