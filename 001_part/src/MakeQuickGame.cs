/*
 * At start, if makeQuick is set, shortens games: one point per player wins a round, and every
 * final scoreboard countdown is limited to limitWinnerAnimationTo.
 */
using UnityEngine;

public class MakeQuickGame : MonoBehaviour 
{
	public bool makeQuick = false;
	public ScoreBoardPauseMessage finalMessage;
	public int limitWinnerAnimationTo = 5;

	void Start () 
	{
		if (makeQuick)
		{
			GlobalData.pointsPerPlayerToWinRound = 1;

			finalMessage.countdownTimeForPlayFreeForAll = limitWinnerAnimationTo;
			finalMessage.countdownTimeForPlayTeams = limitWinnerAnimationTo;
			finalMessage.countdownTimeForPractice = limitWinnerAnimationTo;
		}
	}
}
