// Stand-in for Unity UI: layout hooks; nothing is laid out, so sizes stay as set.
namespace UnityEngine.UI
{
    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutSelfController : ILayoutController { }

    public class LayoutRebuilder
    {
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public static class LayoutUtility
    {
        // No layout elements measure anything here: the rect's own size.
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return rect.sizeDelta[axis];
        }
    }
}
