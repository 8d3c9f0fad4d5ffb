using UnityEngine;

//the root of the score board; hands the game controller's calls on to the score labels
public class ScoreBoard : MonoBehaviour
{
    public ScoreBoardScoreLabels scoreLabels;

    public void newGame()
    {
        scoreLabels.initializeForNewGame();
    }

    //the board shown at a game start only counts down, a game can not be finished there
    public void updateScores(bool duringGameStart, bool gameFinished, PlayerData winner, TeamInGame winningTeam, int practiceScore, long oldRecord)
    {
        scoreLabels.updateScores(duringGameStart, gameFinished && !duringGameStart, winner, winningTeam, practiceScore, (int)oldRecord);
    }

    //the countdown after a pause needs the board, but not its columns
    public void ActivateWithoutScoreBoard()
    {
        gameObject.SetActive(true);
        scoreLabels.deactivateScoreBoard();
    }
}
