/*
 * Passes the hover, click and press messages received on this collider's object on to the Owner
 * button.
 */
using UnityEngine;

public class ButtonCollider : MonoBehaviour
{
    public ButtonNormal Owner;
    public void OnHover(bool isOver)
    {
        Owner.OnHover(isOver);
    }

    void OnClick()
    {
        Owner.OnClick();
    }

    void OnPress(bool isPressed)
    {
        Owner.OnPress(isPressed);
    }
}
