// Stand-in for Unity: cameras and canvases; they keep their settings and draw nothing.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera tagged "MainCamera", else the first camera.
        public static Camera main
        {
            // Unity returns null when no enabled camera carries the MainCamera tag; the fallback
            // to the first camera is this stub's own.
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                    if (first == null)
                        first = c;
                }
                return first;
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    if (t.GetComponent<Canvas>() != null)
                        return false;
                }
                return true;
            }
        }
    }
}
