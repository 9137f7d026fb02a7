// Stand-in for Unity: meshes and renderers; they keep what is set and draw nothing.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        // The filter whose own copy this is (see MeshFilter.mesh).
        [System.NonSerialized] internal MeshFilter owner;

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set { m_Uv = (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = (int[])value.Clone(); }
        }

        // One submesh: its triangles; other submeshes are empty.
        public int[] GetIndices(int submesh)
        {
            return submesh == 0 ? triangles : new int[0];
        }

        public void RecalculateBounds() { }

        internal Mesh Copy()
        {
            Mesh m = new Mesh();
            m.name = name;
            m.m_Vertices = m_Vertices;
            m.m_Uv = m_Uv;
            m.m_Colors = m_Colors;
            m.m_Triangles = m_Triangles;
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        // This filter's own copy of the shared mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.owner != this)
                {
                    Mesh m = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                    m.owner = this;
                    sharedMesh = m;
                }
                return sharedMesh;
            }
            set
            {
                if (value != null && value.owner == null)
                    value.owner = this;
                sharedMesh = value;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        // This renderer's own copy of the shared material, made on first use.
        public Material material
        {
            get
            {
                if (sharedMaterial == null || sharedMaterial.owner != this)
                {
                    Material m = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    m.owner = this;
                    sharedMaterial = m;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
}
