using System.Collections.Generic;
using UnityEngine;

//hands the values set in the inspector to the static classes that the rest of the game reads them from
public class GlobalVariablesSetter : MonoBehaviour
{
    public List<Color32> playerColors = new List<Color32>();
    public List<Color32> teamColors = new List<Color32>();
    public Color32 railColor;
    public Color32 levelBackgroundColor;

    public GameObject inkDroppletPrefab;
    public GameObject blastPrefab;
    public GameObject playerAvatarPrefab;
    public GameObject touchInputBorderPrefab;

    public int pointsPerPlayerToWinRound = 3;
    public AnimationCurve splineReturnCurve;

    public void customStart()
    {
        //a colour's id is its place in the list of players, white, black and teams
        List<ColorContainer> players = new List<ColorContainer>();
        for (int i = 0; i < playerColors.Count; i++)
        {
            players.Add(new ColorContainer(playerColors[i], i));
        }
        GlobalColors.setPlayerColors(players);

        List<ColorContainer> teams = new List<ColorContainer>();
        for (int i = 0; i < teamColors.Count; i++)
        {
            teams.Add(new ColorContainer(teamColors[i], (int)ColorId.Black + 1 + i));
        }
        GlobalColors.setTeamColors(teams);

        GlobalColors.setRaylColor(railColor);
        GlobalColors.setLevelBackgroundColor(levelBackgroundColor);

        GlobalPrefabManager.InkDroppletPrefab = inkDroppletPrefab;
        GlobalPrefabManager.BlastPrefab = blastPrefab;
        GlobalPrefabManager.playerAvatarPrefab = playerAvatarPrefab;
        GlobalPrefabManager.touchInputBorderPrefab = touchInputBorderPrefab;

        GlobalData.pointsPerPlayerToWinRound = pointsPerPlayerToWinRound;
        OptionCirclerButon.splineReturnCurve = splineReturnCurve;
    }
}
