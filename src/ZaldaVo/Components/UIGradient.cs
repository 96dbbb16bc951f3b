/*
 * Mesh effect that colours a UI graphic's vertices by sampling a Unity Gradient along its vertical
 * or horizontal extent. ModifyMesh reads the vertex stream into a reused list and finds the lowest
 * and highest coordinate on the chosen axis. It then rewrites each vertex colour with the gradient
 * value at that vertex's position, normalised to 0..1 and shifted by Offset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZaldaVo.Components
{
    [AddComponentMenu("UI/Effects/Gradient")]
    public class UIGradient : BaseMeshEffect
    {
        public enum Type
        {
            Vertical,
            Horizontal
        }

        public UIGradient.Type GradientType;
        [SerializeField, Range(-1f, 1f)] public float Offset = 0f;
        public Gradient gradient;

        /// <summary>
        /// Reused on every mesh rebuild, so it is cleared at the start of each call to keep earlier
        /// meshes' vertices out.
        /// </summary>
        private List<UIVertex> vertexList = new List<UIVertex>();

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive() || vh.currentVertCount == 0)
            {
                return;
            }
            vertexList.Clear();
            vh.GetUIVertexStream(vertexList);
            int num = vertexList.Count;
            switch (GradientType)
            {
                case Type.Vertical:
                    {
                        // Both bounds start at vertex 0, so the scan skips index 0. The else-if is
                        // enough because no vertex can be both above the top and below the bottom.
                        float bottomY = vertexList[0].position.y;
                        float topY = vertexList[0].position.y;
                        float y = 0f;
                        for (int i = num - 1; i >= 1; i--)
                        {
                            y = vertexList[i].position.y;
                            if (y > topY)
                            {
                                topY = y;
                            }
                            else if (y < bottomY)
                            {
                                bottomY = y;
                            }
                        }
                        // Stored as a reciprocal so that each vertex needs a multiply, not a
                        // divide.
                        float uiElementHeight = 1f / (topY - bottomY);
                        UIVertex vertex = default(UIVertex);
                        // The bounds come from the triangle stream, but colours are written to the
                        // indexed vertices, counted by currentVertCount.
                        for (int j = 0; j < vh.currentVertCount; j++)
                        {
                            vh.PopulateUIVertex(ref vertex, j);
                            // A vertex halfway up with Offset 0.25 samples the gradient at 0.5 -
                            // 0.25 = 0.25, so a positive Offset moves the colours upward.
                            vertex.color = gradient.Evaluate((vertex.position.y - bottomY) * uiElementHeight - Offset);
                            vh.SetUIVertex(vertex, j);
                        }
                        return;
                    }
                case Type.Horizontal:
                    {
                        // Same scan as the vertical case, applied to x instead of y.
                        float LeftX = vertexList[0].position.x;
                        float RightX = vertexList[0].position.x;
                        float x = 0f;
                        for (int i = num - 1; i >= 1; i--)
                        {
                            x = vertexList[i].position.x;
                            if (x > RightX)
                            {
                                RightX = x;
                            }
                            else if (x < LeftX)
                            {
                                LeftX = x;
                            }
                        }
                        float uiElementWidth = 1f / (RightX - LeftX);
                        UIVertex vertex = default(UIVertex);
                        for (int j = 0; j < vh.currentVertCount; j++)
                        {
                            vh.PopulateUIVertex(ref vertex, j);
                            // Left edge samples at -Offset and the right edge at 1 - Offset.
                            vertex.color = gradient.Evaluate((vertex.position.x - LeftX) * uiElementWidth - Offset);
                            vh.SetUIVertex(vertex, j);
                        }
                        return;
                    }
            }
        }
    }
}
