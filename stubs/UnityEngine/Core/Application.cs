// Stand-in for Unity: Application and SceneManager (scene loads go to the loader the host registers).
namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public sealed class Application
    {
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.NotReachable; }
        }

        public static void OpenURL(string url)
        {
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
