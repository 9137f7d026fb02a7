/*
 * Tints a UI graphic's mesh with a vertical gradient. It takes the lowest and highest vertex y
 * from the vertex stream, then colors each vertex by its height between bottomColor and topColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[UnityEngine.AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect {
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper helper) {
        if (!IsActive() || helper.currentVertCount == 0) return;

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        // Both bounds start at the first vertex, and the loop widens them as higher or lower
        // vertices turn up.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = 1; i < vertexList.Count; i++) {
            float y = vertexList[i].position.y;
            if (y > topY) {
                topY = y;
            } else if (y < bottomY) {
                bottomY = y;
            }
        }

        float height = topY - bottomY;

        UIVertex vertex = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; i++) {
            helper.PopulateUIVertex(ref vertex, i);
            // Example: with bottomY 0 and topY 100, a vertex at y 25 gets a color 25% of the way
            // from bottomColor to topColor.
            vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / height);
            helper.SetUIVertex(vertex, i);
        }
    }
}
