// Stand-in for Unity: materials, shaders and textures; they keep what the game reads back and draw nothing.
namespace UnityEngine
{
    public sealed class Shader : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture { }

    public class Material : Object
    {
        // The renderer whose own copy this is (see Renderer.material).
        [System.NonSerialized] internal Renderer owner;

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        internal Material() { }

        // Shader properties are only read by the drawing, which the stand-in does not do.
        public void SetFloat(string name, float value)
        {
        }

        public void SetTexture(string name, Texture value)
        {
        }

        public bool SetPass(int pass)
        {
            return true;
        }
    }
}
