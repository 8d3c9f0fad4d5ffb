/*
 * Pauses the game and shows the pause menu from a UI event; the trigger field picks whether a
 * press, a release or a click does it, and the OnMouseOver and OnMouseOut values have no handler
 * here.
 */
using UnityEngine;

public class tempResetButton : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
    }

    public GameObject touchControls;

    public GameObject pauseMenu;
    public bool pressed;
    public Trigger trigger = Trigger.OnPress;

    void OnPress(bool isPressed)
    {
        // One handler covers both edges: isPressed true matches OnPress, false matches OnRelease.
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
        {
            openPauseMenu();
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            openPauseMenu();
        }
    }

    private void openPauseMenu()
    {
        GlobalData.pauseGame();
        pauseMenu.SetActive(true);
    }
}
