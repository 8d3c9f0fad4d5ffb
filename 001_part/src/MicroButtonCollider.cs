/*
 * Receives press events on a grid cell and forwards each accepted press, outside pause, to the
 * owning big button and then to the cell's highlight.
 */
using UnityEngine;

// Script that forwards some events to the System.
public class MicroButtonCollider : MonoBehaviour
{
    private BigTouchButton masterInput;
    public MicroButton masterMicroButton;

    void OnPress(bool isPressed)
    {
        if (enabled && isPressed && !GlobalData.isGamePaused())
        {
            // Non-negative touch IDs are accepted always; ID -1 is accepted only in demo mode or
            // in the editor.
            bool privateOrLocalTouch = UICamera.currentTouchID >= 0;
            bool mouseAndEditorPlay = UICamera.currentTouchID == -1 && (DemoMode.DemoModeActivated() || Application.isEditor);
            if (privateOrLocalTouch || mouseAndEditorPlay)
            {
                masterInput.recordButtonPress(masterMicroButton);
                masterMicroButton.pressedDown();
            }
        }
    }

    public void setMasterInput(BigTouchButton input)
    {
        masterInput = input;
    }
}
