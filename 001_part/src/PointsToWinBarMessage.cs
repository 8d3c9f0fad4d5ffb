/*
 * Builds the banner under the scoreboard from a score-sorted copy of the players: it compares the
 * leader with the runner-up and the round target, then picks one of three localized terms. The
 * reveal is run by rotateInPlaceEverything, which this component advances every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class PointsToWinBarMessage : MonoBehaviour {
	public RotateInPlaceWithCurve rotateInPlaceEverything;
	public DynamicTextAddon message;
	public Localize normalMessageTerm;
	public Localize onlyOneLeftTerm;
	public Localize tooCloseTooCallMessageTerm;
	public ScoreBoardScoreLabels controller;
	bool initialized;
	List<PlayerData> allPlayers;
	float standardScreenHeight = 500;
	
	void initialize() {
		initialized = true;
	}
	
	public void show(float delayMessage, float yPosition) {
		transform.localPosition = new Vector3(0, yPosition, 3);
		// Copying the list lets the sort below leave GlobalData's own list in its order.
		allPlayers = new List<PlayerData>(GlobalData.getPlayers());
		
		
		if (!initialized) {
			initialize();
		}

		allPlayers.Sort(new PlayerByScoreComparer());

		// Needs at least two players; after sorting, index 0 is treated as the leader.
		int firstPlacePoints = (int)allPlayers[0].Score;
		int secondPlacePoints = (int)allPlayers[1].Score;
		int pointsToWinRound = GlobalData.getPointsToWinRound();

		bool tooCloseToCall = false;
		bool leaderHasWon = false;

		if (firstPlacePoints >= pointsToWinRound) {
			//leader has won

			if (firstPlacePoints > secondPlacePoints + 1) {
				leaderHasWon = true;
			} else {
				tooCloseToCall = true;
			}

		}

		if (leaderHasWon) {
			hide();
			return;
		}

		if (tooCloseToCall) {
			string tooCloseMessage = LocalizationManager.GetTermTranslation(tooCloseTooCallMessageTerm.Term);
			message.setText(tooCloseMessage);
		} else {
			// With a target of 10, a leader on 7 puts "3" in place of XXX, while a leader on 9
			// gets the one-point term.
			int leaderPointsToGo = pointsToWinRound - firstPlacePoints;
			string localizedMessage;
			if (leaderPointsToGo == 1) {
				localizedMessage = LocalizationManager.GetTermTranslation(onlyOneLeftTerm.Term);
			} else {
				localizedMessage = LocalizationManager.GetTermTranslation(normalMessageTerm.Term);
				localizedMessage = localizedMessage.Replace("XXX", (pointsToWinRound - firstPlacePoints).ToString());
			}
			
			message.setText(localizedMessage);
		}

		gameObject.SetActive(true);
		rotateInPlaceEverything.rotateToVisibility(delayMessage, false);
	}
	
	public void hide() {
		gameObject.SetActive(false);
	}

	void Update() {
		rotateInPlaceEverything.CustomUpdate();
	}
}
