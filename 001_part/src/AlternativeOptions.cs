public static class AlternativeOptions
{
    // In team modes the trail shows the team colour and the body keeps the player's colour, the one
    // player select names.
    public static bool UseTeamColorForBodyInsteadOfTrail()
    {
        return false;
    }
}
