// Stand-in for NGUI's UILabel: keeps its text, font size and colour; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public int fontSize = 16;
    public Color color = Color.white;

    // NGUI rebuilds the label's geometry here; with nothing drawn there is none to build
    public void Update()
    {
    }
}
