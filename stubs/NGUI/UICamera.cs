// Stand-in for NGUI's UICamera: the current touch, the selected object, and event delivery to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // >= 0 a finger, -1 left mouse button, -2 right, -3 middle
    public static int currentTouchID = -1;
    public static GameObject selectedObject;

    static readonly KeyCode[] arrowKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null)
        {
            go.SendMessage(funcName, obj);
        }
    }

    // the arrow keys go to the selected object as OnKey
    void Update()
    {
        foreach (KeyCode key in arrowKeys)
        {
            if (Input.GetKeyDown(key))
            {
                Notify(selectedObject, "OnKey", key);
            }
        }
    }
}
