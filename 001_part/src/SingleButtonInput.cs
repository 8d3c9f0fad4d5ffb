// One button that steers one player: a key, a gamepad button or axis, the mouse or a touch area.
public interface SingleButtonInput
{
    bool wasPressed();

    bool wasPressedForRestartCounter();

    string getDescription();

    bool equalInput(SingleButtonInput otherInput);

    bool seriouslyDudeIsSomeonePushingYouRightNow();
}
