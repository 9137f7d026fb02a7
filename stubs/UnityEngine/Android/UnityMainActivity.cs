// Stand-in for the ad SDK's Java class com.game.common.UnityMainActivity (the device's activity) and the device id.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class UnityMainActivity
    {
        const string Name = "com.game.common.UnityMainActivity";

        [ModuleInitializer]
        internal static void Register()
        {
            AndroidJavaObject.handlers[Name] = Call;
            // UnityPlayer.currentActivity is this activity; Build.SERIAL is a fixed device id.
            AndroidJavaObject.handlers["com.unity3d.player.UnityPlayer"] = (o, name, args) => new AndroidJavaObject(Name);
            AndroidJavaObject.handlers["android.os.Build"] = (o, name, args) => "APVDZ0000000001";
        }

        // Ads are on (ad type 3); banners and interstitials show nothing; a rewarded video is watched to the end.
        static object Call(AndroidJavaObject o, string name, object[] args)
        {
            Debug.Log("Ad SDK: " + name);
            if (name == "getGGtype")
                return 3;
            if (name == "showVideo")
            {
                GameObject manager = GameObject.Find("ADManager");
                if (manager != null)
                    manager.SendMessage("onVideoComplete", "");
                else
                    Debug.LogWarning("Ad SDK: no ADManager object for onVideoComplete");
            }
            return null;
        }
    }
}
