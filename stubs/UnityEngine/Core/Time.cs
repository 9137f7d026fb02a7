// Stand-in for Unity: Time, advanced by EngineHost.RunFrame (so runs are repeatable).
namespace UnityEngine
{
    public class Time
    {
        static double s_Time, s_Realtime;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)s_Time; }
        }

        /// <summary>
        /// Sums Advance's steps only; Unity's value follows the wall clock.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return (float)s_Realtime; }
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            s_Time += deltaTime;
            s_Realtime += seconds;
        }
    }
}
