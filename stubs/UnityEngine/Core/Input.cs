// Stand-in for Unity: Input and Screen. The host presses keys through EngineHost; the rest are fixed: a landscape
// 1280x720 screen, no touches, no tilt.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public enum DeviceOrientation
    {
        Unknown,
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        FaceUp,
        FaceDown
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public sealed class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Touch[] s_Touches = new Touch[0];

        // True during the frame the key went down.
        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static Vector3 acceleration { get; }
        /// <summary>
        /// Always Unknown in this stub, the enum's default, whereas Unity reports the device's
        /// physical orientation.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get; }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }
    }

    public sealed class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        /// <summary>
        /// Setting only stores the value here; Unity also rotates the display to it.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }
}
