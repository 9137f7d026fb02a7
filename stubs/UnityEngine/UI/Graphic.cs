// Stand-in for Unity UI: graphics (Image, RawImage, Text); they keep what is set and draw nothing.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;

        // A graphic without a set material gets its own blank one.
        public virtual Material material
        {
            // Unlike Unity, which falls back to the shared default UI material, an unset material
            // here becomes a new shaderless one kept for later calls.
            get
            {
                if (m_Material == null)
                    m_Material = new Material((Shader)null);
                return m_Material;
            }
            set
            {
                m_Material = value;
            }
        }

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }

        // The nearest canvas on this object or above it.
        public Canvas canvas
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                        return c;
                }
                return null;
            }
        }

        // The rect in local space: its size around the pivot.
        public Rect GetPixelAdjustedRect()
        {
            RectTransform rt = rectTransform;
            Vector2 size = rt.sizeDelta;
            return new Rect(-rt.pivot.x * size.x, -rt.pivot.y * size.y, size.x, size.y);
        }

        /// <summary>
        /// Empty here, whereas Unity queues a mesh rebuild.
        /// </summary>
        public virtual void SetVerticesDirty() { }

        /// <summary>
        /// Point and camera are ignored, so any active graphic is hit; Unity also consults raycast
        /// filters on the object and its parents.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return IsActive();
        }

        // Old (Unity 4.6) mesh hook; nothing draws, so nothing calls it.
        protected virtual void OnFillVBO(List<UIVertex> vbo) { }
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public bool hasBorder
        {
            get
            {
                if (overrideSprite == null)
                    return false;
                Vector4 b = overrideSprite.border;
                return b.x != 0f || b.y != 0f || b.z != 0f || b.w != 0f;
            }
        }

        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                return spritePixelsPerUnit / (c != null ? c.referencePixelsPerUnit : 100f);
            }
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
    }
}
