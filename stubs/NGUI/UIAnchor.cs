// Stand-in for NGUI's UIAnchor: callers re-run its Awake and Start to re-anchor; nothing is drawn, so nothing moves.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public void Awake()
    {
    }

    public void Start()
    {
    }
}
