// Stand-in for NGUI's UICamera: the current touch, the selected object, and event delivery to objects.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // >= 0 a finger, -1 left mouse button, -2 right, -3 middle
    public static int currentTouchID = -1;
    public static GameObject selectedObject;

    static readonly KeyCode[] arrowKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
    int verticalPush, horizontalPush;

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null)
        {
            go.SendMessage(funcName, obj);
        }
    }

    // the arrow keys go to the selected object as OnKey, and so do the gamepad's "Vertical" and "Horizontal" axes as arrow keys
    void Update()
    {
        foreach (KeyCode key in arrowKeys)
        {
            if (Input.GetKeyDown(key))
            {
                Notify(selectedObject, "OnKey", key);
            }
        }
        verticalPush = Push("Vertical", verticalPush, KeyCode.UpArrow, KeyCode.DownArrow);
        horizontalPush = Push("Horizontal", horizontalPush, KeyCode.RightArrow, KeyCode.LeftArrow);
    }

    // an axis moved from rest past half way sends its arrow key once; it sends again only after coming back
    int Push(string axis, int last, KeyCode positive, KeyCode negative)
    {
        float value = Input.GetAxis(axis);
        int now = value > 0.5f ? 1 : value < -0.5f ? -1 : 0;
        if (now != 0 && last == 0)
        {
            Notify(selectedObject, "OnKey", now > 0 ? positive : negative);
        }
        return now;
    }
}
