public enum BlastFrequencyModification
{
    standard,
    off,
    rare,
    often,
    veryOften,
    constant
}
