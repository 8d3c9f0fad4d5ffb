using System.Collections.Generic;
using UnityEngine;

//shows the description of the chosen mode on the screen shown while a game loads
public class LoadingDescriptionScreenController : MonoBehaviour
{
    public ModeDescription ArenaDescription;
    public ModeDescription TrailsDescription;
    public ModeDescription RainDescription;
    public ModeDescription GoalDescription;

    List<ModeDescription> allDescriptions;

    public void CustomStart()
    {
        //in the order of MainMenuController.GameModeMenu
        allDescriptions = new List<ModeDescription> { ArenaDescription, TrailsDescription, RainDescription, GoalDescription };
    }

    public void prepareForVisibility()
    {
        int chosenMode = (int)MainMenuController.Instance.GameModeMenuPart;
        for (int i = 0; i < allDescriptions.Count; i++)
        {
            if (i == chosenMode)
            {
                allDescriptions[i].appear();
            }
            else
            {
                allDescriptions[i].disappear();
            }
        }
    }
}
