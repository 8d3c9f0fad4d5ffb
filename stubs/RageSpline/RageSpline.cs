// Stand-in for the RageSpline vector-shape plugin: keeps points, colours and settings and builds a plain mesh of coloured vertices; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RageSpline : MonoBehaviour
{
    public enum Fill { None, Solid, Gradient }

    // control points are relative to their point
    [Serializable]
    public class SplinePoint
    {
        public Vector3 point, inCtrl, outCtrl;
        public bool natural;
    }

    public List<SplinePoint> points = new List<SplinePoint>();
    public Fill fill = Fill.Solid;
    public Color fillColor1 = Color.white;
    public Color fillColor2 = Color.white;
    public Color outlineColor1 = Color.black;
    public int vertexCount = 16;
    public float antiAliasingWidth;
    public bool Visible = true;
    [SerializeField] int vertexDensity = 1;
    MeshFilter mFilter;

    public int VertexDensity { get { return vertexDensity; } set { vertexDensity = value; } }

    public MeshFilter Mfilter
    {
        get
        {
            if (mFilter == null)
            {
                mFilter = GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>();
            }
            return mFilter;
        }
    }

    void Awake()
    {
        RefreshMesh();
    }

    public void SetFill(Fill newFill) { fill = newFill; }
    public void SetFillColor1(Color c) { fillColor1 = c; }
    public void SetFillColor2(Color c) { fillColor2 = c; }
    public Color GetFillColor1() { return fillColor1; }
    public void SetOutlineColor1(Color c) { outlineColor1 = c; }
    public void SetVertexCount(int count) { vertexCount = count; }
    public void SetAntialiasingWidth(float width) { antiAliasingWidth = width; }

    public int GetPointCount() { return points.Count; }
    public void RemovePoint(int index) { points.RemoveAt(index); }
    public void AddPoint(int index, Vector3 position) { points.Insert(index, new SplinePoint { point = position }); }

    public void SetPoint(int index, Vector3 position, Vector3 inCtrl, Vector3 outCtrl, bool natural)
    {
        SplinePoint p = points[index];
        p.point = position;
        p.inCtrl = inCtrl;
        p.outCtrl = outCtrl;
        p.natural = natural;
    }

    public void RefreshMesh()
    {
        RefreshMesh(true, true, true);
    }

    // each outline sample gives a fill vertex, an outline vertex and, with antialiasing, a clear vertex outside;
    // (false, false, false) only recolours the vertices there are
    public void RefreshMesh(bool refreshFill, bool refreshOutline, bool refreshPhysics)
    {
        Mesh mesh = Mfilter.mesh;
        int n = Math.Max(3, vertexCount * Math.Max(1, vertexDensity));
        int rings = antiAliasingWidth > 0 ? 3 : 2;
        if (refreshFill || refreshOutline || mesh.vertices.Length != n * rings)
        {
            Vector3[] vertices = new Vector3[n * rings];
            Vector3 centre = Vector3.zero;
            for (int i = 0; i < points.Count; i++) centre += points[i].point / points.Count;
            for (int i = 0; i < n; i++)
            {
                Vector3 v = Sample((float)i / n);
                vertices[i] = vertices[n + i] = v;
                if (rings == 3) vertices[2 * n + i] = v + (v - centre).normalized * antiAliasingWidth;
            }
            mesh.vertices = vertices;
        }
        Color32[] colors = new Color32[n * rings];
        float low = float.MaxValue, high = float.MinValue;
        for (int i = 0; i < n; i++)
        {
            low = Math.Min(low, mesh.vertices[i].y);
            high = Math.Max(high, mesh.vertices[i].y);
        }
        Color clearOutline = outlineColor1;
        clearOutline.a = 0;
        for (int i = 0; i < n; i++)
        {
            Color f = fill == Fill.None ? Color.clear : fill == Fill.Gradient && high > low ? Color.Lerp(fillColor1, fillColor2, (mesh.vertices[i].y - low) / (high - low)) : fillColor1;
            colors[i] = f;
            colors[n + i] = outlineColor1;
            if (rings == 3) colors[2 * n + i] = clearOutline;
        }
        mesh.colors32 = colors;
    }

    // a point on the closed curve, t from 0 to 1; cubic segments between the points
    Vector3 Sample(float t)
    {
        if (points.Count == 0) return Vector3.zero;
        float s = t * points.Count;
        int i = Math.Min((int)s, points.Count - 1);
        float u = s - i, w = 1 - u;
        SplinePoint a = points[i], b = points[(i + 1) % points.Count];
        return a.point * (w * w * w) + (a.point + a.outCtrl) * (3 * w * w * u) + (b.point + b.inCtrl) * (3 * w * u * u) + b.point * (u * u * u);
    }
}
