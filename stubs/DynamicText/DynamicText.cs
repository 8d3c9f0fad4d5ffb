// Stand-in for the DynamicText plugin: keeps text, colour, size and font and builds a plain mesh, one quad a character; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class DynamicText : MonoBehaviour
{
    // a character's width as a part of the size
    const float advance = 0.6f;

    [SerializeField] string text = "";
    public Color color = Color.white;
    public float size = 1f;
    public Font font;
    public bool pixelSnapTransformPos;

    public string GetText() { return text; }
    public void SetText(string newText) { text = newText; }

    public void Start()
    {
        Update();
    }

    // rebuilds the mesh at once; lines go down by the size
    public void Update()
    {
        Mesh mesh = (GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>()).mesh;
        List<Vector3> vertices = new List<Vector3>();
        float x = 0, y = 0, w = size * advance;
        foreach (char c in text)
        {
            if (c == '\n')
            {
                x = 0;
                y -= size;
                continue;
            }
            vertices.Add(new Vector3(x, y, 0));
            vertices.Add(new Vector3(x + w, y, 0));
            vertices.Add(new Vector3(x + w, y + size, 0));
            vertices.Add(new Vector3(x, y + size, 0));
            x += w;
        }
        Color32[] colors = new Color32[vertices.Count];
        for (int i = 0; i < colors.Length; i++) colors[i] = color;
        mesh.vertices = vertices.ToArray();
        mesh.colors32 = colors;
    }
}
