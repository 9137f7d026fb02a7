// Stand-in for Unity: sprites and the sprite data helper; a sprite keeps its texture, rect and border.
namespace UnityEngine
{
    public enum SpriteMeshType
    {
        FullRect,
        Tight
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector4 border { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4))
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pixelsPerUnit = pixelsPerUnit;
            s.border = border;
            return s;
        }
    }
}

namespace UnityEngine.Sprites
{
    public sealed class DataUtility
    {
        // Outer UV of the sprite's rect in its texture; a sprite without a texture spans 0..1.
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            return UV(sprite, Vector4.zero);
        }

        // UV of the rect less its border.
        public static Vector4 GetInnerUV(Sprite sprite)
        {
            return UV(sprite, sprite.border);
        }

        // The sprite covers its whole rect, so there is no padding.
        public static Vector4 GetPadding(Sprite sprite)
        {
            return Vector4.zero;
        }

        static Vector4 UV(Sprite sprite, Vector4 b)
        {
            Texture2D t = sprite.texture;
            bool inTexture = t != null && t.width > 0 && t.height > 0;
            Rect r = inTexture ? sprite.rect : new Rect(0f, 0f, sprite.rect.width, sprite.rect.height);
            float w = inTexture ? t.width : r.width;
            float h = inTexture ? t.height : r.height;
            if (w <= 0f || h <= 0f)
                return new Vector4(0f, 0f, 1f, 1f);
            return new Vector4((r.x + b.x) / w, (r.y + b.y) / h, (r.xMax - b.z) / w, (r.yMax - b.w) / h);
        }
    }
}
