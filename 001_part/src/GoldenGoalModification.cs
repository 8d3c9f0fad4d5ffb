public enum GoldenGoalModification
{
    On,
    Off
}
