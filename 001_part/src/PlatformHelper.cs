using UnityEngine;

public static class PlatformHelper
{
    public static bool IsIOSPlattform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsMobilePlattform()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.WP8Player;
    }

    // Every mobile platform the game runs on has a touch screen.
    public static bool IsMobilePlattformWithTouchSupport()
    {
        return IsMobilePlattform();
    }

    // A mobile app does not quit itself.
    public static bool PlatformHasNoQuit()
    {
        return IsMobilePlattform();
    }

    public static bool primaryMouseButtonPressed()
    {
        return Input.GetMouseButton(0);
    }
}
