/*
 * Recolors a UI graphic's mesh with a vertical two-color gradient. ModifyMesh pulls the vertex
 * stream, and ApplyGradient finds the lowest and highest y among the vertices. It then lerps each
 * vertex color from bottomColor to topColor by the vertex's height within that span, and the
 * rewritten stream replaces the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField] private Color32 topColor = Color.white;
    [SerializeField] private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);
        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);

        // The stream comes back in triangle-list order, so the mesh is cleared and rebuilt with
        // AddUIVertexTriangleStream rather than edited in place.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        if (vertexList.Count == 0)
        {
            return;
        }

        float bottomY, topY;
        bottomY = vertexList[0].position.y;
        topY = vertexList[0].position.y;

        for (int i = start; i < end; ++i)
        {
            var y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; ++i)
        {
            UIVertex uiVertex = vertexList[i];
            // Example: with bottomY -10 and topY 30, a vertex at y 20 gets t = 30 / 40 = 0.75,
            // three quarters of the way toward topColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / uiElementHeight);
            vertexList[i] = uiVertex;
        }
    }
}
