// Stand-in for Unity: immediate-mode drawing (GL) and the old GUI; they draw nothing.
namespace UnityEngine
{
    public sealed class GL
    {
        public const int QUADS = 7;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(UnityEngine.Color c) { }
        public static void TexCoord(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public class GUI
    {
        public static bool Button(Rect position, string text)
        {
            // Never clicked here; Unity returns true when the user clicks it.
            return false;
        }
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8
    }
}
