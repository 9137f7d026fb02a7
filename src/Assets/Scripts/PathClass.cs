/*
 * Builds the level's shelves and shelf decorations and converts between grid cells and world
 * positions. The component registers itself in a static field on Awake, so the static Generate and
 * Clear can reach the prefab fields. Generate rebuilds the level: it clears the previous
 * container, resets the Shelf and Node lists, and creates one shelf object with its own procedural
 * mesh for each entry in GameLogic.shelfPositions. It then places the matching decoration prefabs
 * from GameLogic.shelfStuffs and ends with Node.Analyze. The conversion helpers treat x as
 * increasing to the right and y as increasing downward in the grid, and the ammo and plant code
 * also uses them.
 */
using UnityEngine;

public class PathClass : MonoBehaviour
{
    const float D_Y = 40f;
    #region public
    public GameObject shelfPrefab;
    public GameObject[] shelfStuff;
    #endregion

    #region private
    static PathClass _this;
    static GameObject _container;
    #endregion

    /// <summary>
    /// Registers a Shelf model covering cells x to x+width-1 on row y, then creates its visual with
    /// a new mesh of two quads per cell. For example, x=2 and width=3 put the centre at x=3, the
    /// middle of cells 2, 3 and 4.
    /// </summary>
    GameObject AddAndSetupShelf (int x, int y, int width)
    {
        Shelf.Add (new Shelf (x, y, width));
        GameObject shelf = Instantiate (shelfPrefab);
        // The object sits 0.615 of a cell below the cell's bottom edge. Its z drops by 0.001 per
        // row, so rows further down get a smaller z.
        shelf.transform.position = XYToCellBottom (x + 0.5f * width - 0.5f, y) + new Vector3 (0, -0.615f * CONST.CELL_SIZE.y, 0.9f - 0.001f * (y));
        // The mesh spans local x -0.5..0.5 and y 0..1, so this scale makes it width cells wide and
        // 0.8 of a cell tall.
        shelf.transform.localScale = new Vector3 (CONST.CELL_SIZE.x * width, CONST.CELL_SIZE.y * 0.8f, 1);
        shelf.transform.parent = _container.transform;

        Mesh mesh = new Mesh ();

        // There are width*2 quads, each with 4 vertices and 6 triangle indices; width=3 gives 24
        // vertices and 36 indices.
        Vector3[] vertices = new Vector3[width * 2 * 4];
        Vector2[] uvs = new Vector2[width * 2 * 4];
        int[] indeces = new int[width * 2 * 6];

        float vertexHigh = 1f;
        float vertexLow = 0f;
        float vertexWidth = 1f / (width * 2);

        // Vertex order within each quad is bottom-left, top-left, top-right, bottom-right, and the
        // index block at the end of the loop relies on it.
        for (int i = 0; i < width * 2; i++) {
            // The first quad reaches 0.2 of a quad width past the left edge and uses an end-cap
            // region of the texture. The second branch mirrors the cap on the other side of the
            // atlas.
            if (i == 0) {
                vertices [i * 4] = new Vector3 ((i - 0.2f) * vertexWidth - 0.5f, vertexLow, 0);
                vertices [i * 4 + 1] = new Vector3 ((i - 0.2f) * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 2] = new Vector3 ((i + 1) * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 3] = new Vector3 ((i + 1) * vertexWidth - 0.5f, vertexLow, 0);

                if (Random.value > 0.5f) {
                    uvs [i * 4] = new Vector2 (0, 0.5f);
                    uvs [i * 4 + 1] = new Vector2 (0, 1);
                    uvs [i * 4 + 2] = new Vector2 (0.375f, 1);
                    uvs [i * 4 + 3] = new Vector2 (0.375f, 0.5f);
                } else {
                    uvs [i * 4] = new Vector2 (1, 0);
                    uvs [i * 4 + 1] = new Vector2 (1, 0.5f);
                    uvs [i * 4 + 2] = new Vector2 (0.625f, 0.5f);
                    uvs [i * 4 + 3] = new Vector2 (0.625f, 0);
                }
            } else if (i == width * 2 - 1) {
                vertices [i * 4] = new Vector3 (i * vertexWidth - 0.5f, vertexLow, 0);
                vertices [i * 4 + 1] = new Vector3 (i * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 2] = new Vector3 ((i + 1.2f) * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 3] = new Vector3 ((i + 1.2f) * vertexWidth - 0.5f, vertexLow, 0);

                if (Random.value > 0.5f) {
                    uvs [i * 4] = new Vector2 (0.625f, 0);
                    uvs [i * 4 + 1] = new Vector2 (0.625f, 0.5f);
                    uvs [i * 4 + 2] = new Vector2 (1, 0.5f);
                    uvs [i * 4 + 3] = new Vector2 (1, 0);
                } else {
                    uvs [i * 4] = new Vector2 (0.375f, 0.5f);
                    uvs [i * 4 + 1] = new Vector2 (0.375f, 1);
                    uvs [i * 4 + 2] = new Vector2 (0, 1);
                    uvs [i * 4 + 3] = new Vector2 (0, 0.5f);
                }
            } else {
                vertices [i * 4] = new Vector3 (i * vertexWidth - 0.5f, vertexLow, 0);
                vertices [i * 4 + 1] = new Vector3 (i * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 2] = new Vector3 ((i + 1) * vertexWidth - 0.5f, vertexHigh, 0);
                vertices [i * 4 + 3] = new Vector3 ((i + 1) * vertexWidth - 0.5f, vertexLow, 0);

                // Middle quads pick a 0.3125-wide tile. uv=0 maps to u 0.375..0.6875 on the upper
                // half (v 0.5..1), and uv=2 maps to u 0..0.3125 on the lower half (v 0..0.5).
                int uv = Mathf.FloorToInt (Random.value * 4);
                // A second coin flip swaps the left and right u values, which mirrors the chosen
                // tile horizontally.
                if (Random.value > 0.5f) {
                    uvs [i * 4] = new Vector2 (uv * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 0.5f : 0);
                    uvs [i * 4 + 1] = new Vector2 (uv * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 1 : 0.5f);
                    uvs [i * 4 + 2] = new Vector2 ((uv + 1) * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 1 : 0.5f);
                    uvs [i * 4 + 3] = new Vector2 ((uv + 1) * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 0.5f : 0);
                } else {
                    uvs [i * 4] = new Vector2 ((uv + 1) * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 0.5f : 0);
                    uvs [i * 4 + 1] = new Vector2 ((uv + 1) * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 1 : 0.5f);
                    uvs [i * 4 + 2] = new Vector2 (uv * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 1 : 0.5f);
                    uvs [i * 4 + 3] = new Vector2 (uv * 0.3125f + (uv >= 2 ? -0.625f : 0.375f), uv < 2 ? 0.5f : 0);
                }
            }
            // Triangles (0,1,2) and (2,3,0) run clockwise with x right and y up, which Unity
            // treats as front-facing.
            indeces [i * 6] = i * 4;
            indeces [i * 6 + 1] = i * 4 + 1;
            indeces [i * 6 + 2] = i * 4 + 2;
            indeces [i * 6 + 3] = i * 4 + 2;
            indeces [i * 6 + 4] = i * 4 + 3;
            indeces [i * 6 + 5] = i * 4;
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = indeces;

        shelf.GetComponent<MeshFilter> ().mesh = mesh;
        return shelf;
    }

    /// <summary>
    /// Generate and Clear do nothing until this has run, because they test _this for null.
    /// </summary>
    public void Awake ()
    {
        _this = this;
    }

    public void OnDestroy ()
    {
        _this = null;
    }

    /// <summary>
    /// The name test matches Unity's "(Clone)" suffix on instantiated prefabs, so only shelf meshes
    /// are destroyed. Those meshes were created in AddAndSetupShelf, while decoration instances use
    /// meshes not created here. Destroying the container removes all of its children with it.
    /// </summary>
    public static void Clear ()
    {
        if (_this == null) return;
        if (_container != null) {
            foreach (Transform shelf in _container.transform) {
                if (shelf.name == _this.shelfPrefab.name + "(Clone)") Destroy (shelf.GetComponent<MeshFilter> ().sharedMesh);
            }
            Destroy (_container);
        }
    }

    /// <summary>
    /// Returns false, and changes nothing, when no PathClass instance is active.
    /// </summary>
    public static bool Generate ()
    {
        if (_this == null) return false;
        Clear ();

        _container = new GameObject ("Shelfs");
        _container.transform.parent = _this.transform;
        // Shelf and Node are reset before shelves are added, because AddAndSetupShelf appends to
        // Shelf.
        Shelf.Clear ();
        Node.Clear ();

        foreach (ShelfPosition position in GameLogic.shelfPositions) {
            _this.AddAndSetupShelf (position.x, position.y, position.width);
        }

        foreach (ShelfStuff sh in GameLogic.shelfStuffs) {
            // A decoration is matched to prefabs by name. A name with no match spawns nothing, and
            // every prefab with that name is instantiated.
            foreach (GameObject prefab in _this.shelfStuff) {
                if (prefab.name == sh.name) {
                    GameObject stuff = Instantiate (prefab);
                    // The extra 0.5 in the z term puts a decoration slightly in front of a shelf
                    // on the same row.
                    stuff.transform.position = XYToCellBottom (sh.x, sh.y) + new Vector3 (0, 0, 0.9f - 0.001f * (sh.y + 0.5f));
                    // The prefab's own scale is multiplied by 3.2*CELL_RADIUS*scale, and a
                    // negative x factor mirrors the decoration when flip is set.
                    stuff.transform.localScale = Vector3.Scale (stuff.transform.localScale, new Vector3 (3.2f * CONST.CELL_RADIUS * sh.scale * (sh.flip ? -1f : 1f), 3.2f * CONST.CELL_RADIUS * sh.scale, 1));
                    stuff.transform.parent = _container.transform;
                }
            }
        }

        // Runs last, after the Shelf and Node lists have been reset and the shelves re-registered.
        Node.Analyze ();

        return true;
    }

    public void Update ()
    {

    }

    #region AdditionalCalculate
    public static Vector3 NodeToCellCenter (Node node)
    {
        return new Vector3 (XToCellCenterX (node.x), YToCellCenterY (node.y), 0);
    }

    public static Vector3 NodeToCellBottom (Node node)
    {
        return new Vector3 (XToCellCenterX (node.x), YToCellBottomY (node.y), 0);
    }

    public static Vector3 XYToCellCenter (float x, float y)
    {
        return new Vector3 (XToCellCenterX (x), YToCellCenterY (y), 0);
    }

    public static Vector3 XYToCellBottom (float x, float y)
    {
        return new Vector3 (XToCellCenterX (x), YToCellBottomY (y), 0);
    }

    public static float XToCellLeftX (float x)
    {
        return XToCellCenterX (x - 0.5f);
    }

    /// <summary>
    /// Column 5.5 maps to world x 0, so columns 0 and 11 land at -5.5 and +5.5 cell widths.
    /// </summary>
    public static float XToCellCenterX (float x)
    {
        return (x - 5.5f) * CONST.CELL_SIZE.x;
    }

    public static float XToCellRightX (float x)
    {
        return XToCellCenterX (x + 0.5f);
    }

    /// <summary>
    /// Grid y grows downward, so the bottom edge of row y is the centre of y+0.5.
    /// </summary>
    public static float YToCellBottomY (float y)
    {
        return YToCellCenterY (y + 0.5f);
    }

    public static float YToCellCenterY (float y)
    {
        // Row 3.5 maps to world y 0. Row 0 sits 3.5 cell heights up and row 7 sits 3.5 down.
        return (3.5f - y) * CONST.CELL_SIZE.y;
    }

    public static float YToCellTopY (float y)
    {
        return YToCellCenterY (y - 0.5f);
    }

    /// <summary>
    /// Inverse of XToCellCenterX, so CellCenterXToX(XToCellCenterX(x)) gives back x.
    /// </summary>
    public static float CellCenterXToX (float x)
    {
        return 5.5f + x / CONST.CELL_SIZE.x;
    }

    public static float CellCenterYToY (float y)
    {
        return 3.5f - y / CONST.CELL_SIZE.y;
    }

    /// <summary>
    /// Equals p0 + v*t + g*t²/2. With v=(2,0,0), g=(0,-10,0) and t=1, it yields p0+(2,-5,0).
    /// Callers pass time since launch, not a frame step.
    /// </summary>
    public static Vector3 CalculatePositionParabola (Vector3 startPosition, Vector3 startVelocity, float time)
    {
        Vector3 d_position = (startVelocity + 0.5f * CONST.GRAVITY * time) * time;
        return startPosition + d_position;
    }

    public static Vector3 CalculatePositionLine (Vector3 startPosition, Vector3 startVelocity, float time)
    {
        Vector3 d_position = startVelocity * time;
        return startPosition + d_position;
    }
    #endregion
}
