// Part of the headless stand-in for the Unity engine: UnityEngine.UI.VertexHelper (vertex and index lists that mesh effects edit).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void Dispose() => Clear();

        public int currentVertCount => m_Verts.Count;
        public int currentIndexCount => m_Indices.Count;

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];
        public void SetUIVertex(UIVertex vertex, int i) => m_Verts[i] = vertex;

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) =>
            AddVert(new UIVertex { position = position, color = color, uv0 = uv0, normal = Vector3.back, tangent = new Vector4(1, 0, 0, -1) });
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0, Vector2 uv1, Vector3 normal, Vector4 tangent) =>
            AddVert(new UIVertex { position = position, color = color, uv0 = uv0, uv1 = uv1, normal = normal, tangent = tangent });
        public void AddVert(UIVertex v) => m_Verts.Add(v);

        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = currentVertCount;
            for (int i = 0; i < 4; i++) AddVert(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void AddUIVertexStream(List<UIVertex> verts, List<int> indices)
        {
            if (verts != null) m_Verts.AddRange(verts);
            if (indices != null) m_Indices.AddRange(indices);
        }

        /// <summary>Replaces the contents with a triangle list (every 3 vertices one triangle).</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null) return;
            Clear();
            for (int i = 0; i < verts.Count; i++) { m_Verts.Add(verts[i]); m_Indices.Add(i); }
        }

        /// <summary>Fills stream with one vertex per index (a triangle list).</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null) return;
            stream.Clear();
            foreach (var i in m_Indices) stream.Add(m_Verts[i]);
        }
    }
}
