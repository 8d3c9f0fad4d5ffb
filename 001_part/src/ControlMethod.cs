// Keyboard and gamepad both count as controller. The game starts in mouse mode, so no screen takes
// the focus before a key is pressed.
public enum ControlMethod
{
    mouse,
    touch,
    controller
}
