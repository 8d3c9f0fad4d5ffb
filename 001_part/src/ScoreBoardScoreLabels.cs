/*
 * Drives the in-game score board: it pools one score label per possible player, lays the labels
 * out in one or two columns, and plays a round-end sequence in which the columns slide in, each
 * label rotates to its new score, and the labels are re-sorted and moved to their ranked slots.
 * Each stage is started by callbacks from the columns and labels
 * (ScoreBoardColumnMovedIntoPosition, rotationDone, movementDone), which are counted against
 * scoreLabelsInUse. The sequence ends by asking the game controller to start the next round's
 * countdown or by showing the final message. initializeForNewGame must run before updateScores in
 * each game.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//this is the class that manages all the score labels that can be seen in the score board
//this only is the case in the campaign during the game, the score board after each round has different code
public class ScoreBoardScoreLabels : MonoBehaviour {

	public UniversalGameController gameController;

	[SerializeField] FreeForAllScoreLabel freeForAllScoreLabelPrefab;

	[SerializeField] GameObject scoreColumnBackgroundPrefab;
	/// <summary>
	/// Background shapes created once in initializeBackgroundColumns and parented to the left and
	/// right columns, so they move with them.
	/// </summary>
	RageSpline scoreColumbBackgroundLeft, scoreColumnBackgroundRight;
	bool rightColumnNeeded;
	public float scoreLabelBackgroundWidth;

	[SerializeField] ScoreBoardColumn leftColumn;
	[SerializeField] ScoreBoardColumn rightColumn;


	float standardScreenHeight = 500;

	public ScoreBoardFinalMessage finalMessage;

	[SerializeField] float columnHeightAtFullScreenSize = 12.5f;

	[SerializeField] public float scoreLabelBackgroundHeight = 24;

	public float victoryMessageHeight = 60;

	/// <summary>
	/// Pool of labels, one per possible player, created on the first game and reused afterwards;
	/// only the first getPlayers().Count are in use.
	/// </summary>
	List<FreeForAllScoreLabel> allScoreLabels;

	/// <summary>
	/// Labels of the current players; after each sort, index i is the label placed at slot i of the
	/// position lists.
	/// </summary>
	List<FreeForAllScoreLabel> scoreLabelsInUse;
	/// <summary>
	/// Slot positions for the running game, one per player after initializePossiblePositions: first
	/// the left column from top to bottom, then the right one.
	/// </summary>
	List<Vector3> possibleScoreLabelPositions;

	/// <summary>
	/// The same slots for the finished-game layout, with the rows split around a gap of
	/// victoryMessageHeight in the middle of the board.
	/// </summary>
	List<Vector3> possibleScoreLabelPositionsForVictoryScreen;

	int numberOfPlayersInFirstColumn;
	int numberOfPlayersInSecondColumn;

	/// <summary>
	/// Counters of rotationDone and movementDone callbacks; they are set to int.MinValue between
	/// rounds so no stray callback can reach the label count until initializeRotation or
	/// initializeMovementToCorrectPosition resets them to zero.
	/// </summary>
	int labelsRotated;

	int labelsMoved;

	/// <summary>
	/// Counts the columns that have reported reaching their position; checked in
	/// ScoreBoardColumnMovedIntoPosition.
	/// </summary>
	int numberOfColumnsMovedIntoPositon;

	public float timeUntilRotation = 3f;
	public float timeUntilMovement = 3f;
	public float timeUntilPointsLeftMessage = 0.4f;
	public float timeUntilPointsLeftMessageIfNoChange = 0.4f;
	public float timeUntilPointsLeftMessageIfOnlyBackgroundChange = 0.65f;
	public float timeUntilCountdown = 2f;
	public float timeUntilCountdownIfNoChange = 1.5f;

	public float timeUntilCountdownIfOnlyBackgroundChange = 1.2f;
	public float timeUntilFinalMessage = 0.4f;
	public float timeUntilCountdownDuringGameStart = 1f;
	public float timeUntilTouchMenuMessage = 0.25f;
	public float timeUntilRestartCountdown = 0.5f;

	/// <summary>
	/// Chosen in initializeForNewGame from the game mode: Campaign and TrailsPlay count scores,
	/// GoalPlay and RainPlay show the winning team, and any other mode shows a practice score.
	/// </summary>
	public enum ScoreBoardVersion{
		countVersusScores,

		ShowTeamWinner,
		showPracticeScore
	}


	bool gameFinished=false;
	public bool GameFinished{get{return gameFinished;}}

	ScoreBoardVersion scoreBoardVersion;

	public ScoreBoardPauseMessage finalRestartMessage;

	public NoTochscreenBackground backgroundPanel;
	public PointsToWinBarMessage pointsToWinMessage;

	/// <summary>
	/// True when the last sort changed the order of the labels; it decides which callback starts
	/// the next countdown.
	/// </summary>
	bool differenceInPosition = true;


	public void initializeForNewGame(){
		if(GlobalData.GameMode==GameMode.Campaign|| GlobalData.GameMode==GameMode.TrailsPlay){
			scoreBoardVersion = ScoreBoardVersion.countVersusScores;
		}
		else if(GlobalData.GameMode==GameMode.GoalPlay|| GlobalData.GameMode==GameMode.RainPlay){
			scoreBoardVersion = ScoreBoardVersion.ShowTeamWinner;
			// hideIndividualScores checks allScoreLabels for null because on the first game this
			// runs before initializeScoreLabels creates the pool.
			hideIndividualScores();
		}
		else{
			scoreBoardVersion = ScoreBoardVersion.showPracticeScore;
			hideIndividualScores();
		}


		labelsRotated = int.MinValue;
		labelsMoved = int.MinValue;

		numberOfColumnsMovedIntoPositon = int.MinValue;
		gameFinished =false;

		finalMessage.hide();
		finalRestartMessage.hide();


		// The order matters: initializeBackgroundColumns creates rightColumn, which
		// initializePossiblePositions positions; the slots must exist before labels are placed;
		// and labels must be bound to players before they are sorted and zeroed.
		initializeBackgroundColumns();
		initializePossiblePositions();

		initializeScoreLabels();

		placeLabelsAndColumnsInitially();

		setAllScoresToZeroImmediately();


		for(int i = 0; i<allScoreLabels.Count;i++){
			allScoreLabels[i].reset();
		}

		differenceInPosition = true;
	}

	private void initializeBackgroundColumns(){
		// Runs only on the first call, cloning the left column into the right one with a negated
		// hidden position; both hidden positions are set again in initializePossiblePositions.
		if(scoreColumbBackgroundLeft==null){
			//create the right score column here
			GameObject newColumn;
			newColumn = GameObject.Instantiate(leftColumn.gameObject) as GameObject;
			newColumn.transform.parent = leftColumn.transform.parent;
			newColumn.transform.localScale = leftColumn.transform.localScale;
			newColumn.transform.localPosition = leftColumn.transform.localPosition;

			rightColumn = newColumn.GetComponent<ScoreBoardColumn>();
			rightColumn.invisiblePosition = -leftColumn.invisiblePosition;

			Vector3 position =scoreColumnBackgroundPrefab.transform.localPosition;
			// The background sits at its column's origin in x and y and keeps the prefab's z.
			position.x = 0;
			position.y = 0;

			newColumn = GameObject.Instantiate (scoreColumnBackgroundPrefab) as GameObject;
			newColumn.transform.parent = leftColumn.transform;
			newColumn.transform.localScale = scoreColumnBackgroundPrefab.transform.localScale;
			newColumn.transform.localPosition = position;
			
			scoreColumbBackgroundLeft = newColumn.GetComponent<RageSpline>();

			newColumn = GameObject.Instantiate (scoreColumnBackgroundPrefab) as GameObject;
			newColumn.transform.parent = rightColumn.transform;
			newColumn.transform.localScale = scoreColumnBackgroundPrefab.transform.localScale;
			newColumn.transform.localPosition = position;

			scoreColumnBackgroundRight = newColumn.GetComponent<RageSpline>();

			// The prefab is hidden after cloning, so only the two copies show.
			scoreColumnBackgroundPrefab.gameObject.SetActive(false);

		}


	}

	private void placeLabelsAndColumnsInitially(){
		// Needs an entry in possibleScoreLabelPositions for each label in use, which
		// initializePossiblePositions provides.
		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			scoreLabelsInUse[i].setPositonImmediatelyWithXAsZero(possibleScoreLabelPositions[i]);
		}

		// The right background is shown only when more than six players split into two columns.
		if(rightColumnNeeded){
			scoreColumnBackgroundRight.gameObject.SetActive(true);
		}
		else{
			scoreColumnBackgroundRight.gameObject.SetActive(false);
		}
	}

	private void initializeScoreLabels(){
		// Created once; later games reuse these labels and only reassign players.
		if(allScoreLabels==null){
			List<ColorContainer> colors = GlobalColors.getPlayerColorsCopy();
			allScoreLabels = new List<FreeForAllScoreLabel>();

			//this value is only used to have the labels arrangede correctly after their time of death, so they wont blend over each other
			int timeAdder=0;

			//instantinte 12 labels
			for(int i= 0; i<GlobalData.maximumNumberOfPlayers;i++){
				GameObject newScoreLabel;

				newScoreLabel = GameObject.Instantiate(freeForAllScoreLabelPrefab.gameObject)as GameObject;
				newScoreLabel.transform.parent = freeForAllScoreLabelPrefab.transform.parent;
				newScoreLabel.transform.localScale = freeForAllScoreLabelPrefab.transform.localScale;
				// Each label gets a z one unit lower than the previous one (-10, -11, -12, ...),
				// giving a fixed stacking order so overlapping labels do not blend.
				newScoreLabel.transform.localPosition = new Vector3(0,0,-10-timeAdder);
				timeAdder++;

				FreeForAllScoreLabel scoreLabelScript = newScoreLabel.GetComponent<FreeForAllScoreLabel>();
				allScoreLabels.Add(scoreLabelScript);

			}


			freeForAllScoreLabelPrefab.gameObject.SetActive(false);
		}

		List<PlayerData> playerData = GlobalData.getPlayers();

		scoreLabelsInUse = new List<FreeForAllScoreLabel>();
		//put 2-12 active of those labels into the list in use
		for(int i = 0; i<playerData.Count;i++){
			allScoreLabels[i].setPlayer(playerData[i]);
			scoreLabelsInUse.Add(allScoreLabels[i]);
		}

		//desactivate all those labels
		for(int i = 0;i<allScoreLabels.Count;i++){
			allScoreLabels[i].gameObject.SetActive(false);
		}

		//activate those labels in use
		for(int i = 0;i<scoreLabelsInUse.Count;i++){
			scoreLabelsInUse[i].gameObject.SetActive(true);
		}


	}


	/// <summary>
	/// Computes slot positions in a virtual screen 500 units high, centered at zero. Up to six
	/// players use one column; more are split with the left column taking the larger half, e.g. 7
	/// players give 4 left and 3 right. Columns of two or three players are laid out as four rows
	/// and thinned at the end, so two players take the top and bottom rows and three players take
	/// the top, center and bottom.
	/// </summary>
	private void initializePossiblePositions(){
		//the game field works with landscape, the panel (where the game used to run in portrait) is 560 x 340;
		//the width can be calculated from that
		//6 rows at 62, 5 at 74, 4 at 87 and 3 at 120
		//the vertical order is kept for all rows but the first one

		Vector2 playingFieldBorderRatio = GlobalData.getPlayfieldBorderMarginAtCurrentResolution();


		// Usable height and width in those units after removing the playfield border margins; e.g.
		// a zero vertical margin gives screenVertical 500.
		float screenVertical = standardScreenHeight * (1-playingFieldBorderRatio[1]);

		float screenHorizontal = standardScreenHeight * (Screen.width/(float)Screen.height)* (1-playingFieldBorderRatio[0]);

		float screenActualHorizontal  = standardScreenHeight * (Screen.width/(float)Screen.height);

		// Horizontal distance that puts a column just beyond the screen edge, used as its hidden
		// position.
		float verticalOffSetIfPossible = screenActualHorizontal/2 + scoreLabelBackgroundWidth  ;

		int numberOfPlayers=GlobalData.getCurrentNumberOfPlayers();
		if(numberOfPlayers<=6){
			numberOfPlayersInFirstColumn = numberOfPlayers;
			rightColumnNeeded = false;
		}
		else{
			numberOfPlayersInFirstColumn=(int)Mathf.Ceil(numberOfPlayers/2.0f);
			rightColumnNeeded = true;
		}
		numberOfPlayersInSecondColumn = numberOfPlayers-numberOfPlayersInFirstColumn;

		int numberOfRowsInFirstColumn;
		if(numberOfPlayersInFirstColumn==2){
			numberOfRowsInFirstColumn=4;
			//fill this blank spot with double space
		}
		else if(numberOfPlayersInFirstColumn==3){
			numberOfRowsInFirstColumn=4;
		}
		else{
			numberOfRowsInFirstColumn=numberOfPlayersInFirstColumn;
		}
		
		int numberOfRowsInSecondColumn;
		if(numberOfPlayersInSecondColumn==2){
			numberOfRowsInSecondColumn=4;
			//fill this blank spot with double space
		}
		else if(numberOfPlayersInSecondColumn==3){
			numberOfRowsInSecondColumn=4;
		}
		else{
			numberOfRowsInSecondColumn=numberOfPlayersInSecondColumn;
		}

		// Columns sit at 30% of the usable width left and right of center.
		float verticalOffSet=screenHorizontal/2*6.0f/10;
		// Rows get equal gaps above, between and below them; e.g. screenVertical 500 and four rows
		// of height 24 leave 404 free, a gap of 80.8, and row centers at 157.2, 52.4, -52.4 and
		// -157.2.
		float freeSpaceToUse = screenVertical - numberOfRowsInFirstColumn*scoreLabelBackgroundHeight;

		float spaceBetween = freeSpaceToUse/(numberOfRowsInFirstColumn+1);
		float firstColumnSpaceBetween = spaceBetween;

		float alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;

		possibleScoreLabelPositions = new List<Vector3>();

		float horizontalValueToBeUsed = -verticalOffSet;

		float startYPosition=screenVertical/2-spaceBetween-scoreLabelBackgroundHeight*1/2;
		float zPosition = freeForAllScoreLabelPrefab.transform.localPosition.z;

		for(int i = 0; i<numberOfRowsInFirstColumn;i++){
			possibleScoreLabelPositions.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}

		leftColumn.setVisiblePosition(new Vector3(horizontalValueToBeUsed,0,leftColumn.transform.localPosition.z));
		leftColumn.invisiblePosition = new Vector3(-verticalOffSetIfPossible, 0, leftColumn.transform.localPosition.z);

		possibleScoreLabelPositionsForVictoryScreen = new List<Vector3>();

		// Victory layout: the first half of the rows, rounded down, goes above a gap of
		// victoryMessageHeight and the rest below, each half spaced in its own band; with
		// screenVertical 500 and a gap of 60 each band is 220, and four rows get centers of about
		// 180.7, 99.3, -99.3 and -180.7.
		int screenVictory = Mathf.FloorToInt( numberOfRowsInFirstColumn/2.0f);
		float screenVertivalVictory = (screenVertical - victoryMessageHeight)/2;
		freeSpaceToUse = screenVertivalVictory - screenVictory*scoreLabelBackgroundHeight;
		spaceBetween = freeSpaceToUse/(screenVictory+1);

		alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;

		startYPosition=screenVertical/2-spaceBetween-scoreLabelBackgroundHeight*1/2;

		for(int i = 0; i<screenVictory;i++){
			possibleScoreLabelPositionsForVictoryScreen.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}

		screenVictory = numberOfRowsInFirstColumn-screenVictory;
		screenVertivalVictory = (screenVertical - victoryMessageHeight)/2;
		freeSpaceToUse = screenVertivalVictory - screenVictory*scoreLabelBackgroundHeight;
		spaceBetween = freeSpaceToUse/(screenVictory+1);
		alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;

		startYPosition=-victoryMessageHeight/2-spaceBetween-scoreLabelBackgroundHeight*1/2;
		for(int i = 0; i<screenVictory;i++){
			possibleScoreLabelPositionsForVictoryScreen.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}

		//second column
		horizontalValueToBeUsed = verticalOffSet;
		// The right column's top row lines up with the left column's top row, and its rows get
		// gaps only between them, so its bottom row ends at the left column's bottom margin; with
		// four rows on each side both columns match exactly.
		startYPosition=screenVertical/2-firstColumnSpaceBetween-scoreLabelBackgroundHeight*1/2;
		freeSpaceToUse = screenVertical -2*firstColumnSpaceBetween- numberOfRowsInSecondColumn*scoreLabelBackgroundHeight;

		spaceBetween = freeSpaceToUse/(numberOfRowsInSecondColumn-1);

		alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;

		for(int i =0;i<numberOfRowsInSecondColumn;i++){

			possibleScoreLabelPositions.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}

		rightColumn.setVisiblePosition(new Vector3(verticalOffSet,0,rightColumn.transform.localPosition.z));
		rightColumn.invisiblePosition = new Vector3(verticalOffSetIfPossible, 0, rightColumn.transform.localPosition.z);

		screenVictory = Mathf.FloorToInt( numberOfRowsInSecondColumn/2.0f);
		screenVertivalVictory = (screenVertical - victoryMessageHeight)/2;
		freeSpaceToUse = screenVertivalVictory - screenVictory*scoreLabelBackgroundHeight;
		spaceBetween = freeSpaceToUse/(screenVictory+1);
		
		alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;
		
		startYPosition=screenVertical/2-spaceBetween-scoreLabelBackgroundHeight*1/2;
		
		for(int i = 0; i<screenVictory;i++){
			possibleScoreLabelPositionsForVictoryScreen.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}
		
		screenVictory = numberOfRowsInSecondColumn-screenVictory;
		screenVertivalVictory = (screenVertical - victoryMessageHeight)/2;
		freeSpaceToUse = screenVertivalVictory - screenVictory*scoreLabelBackgroundHeight;
		spaceBetween = freeSpaceToUse/(screenVictory+1);
		alternateRowsSpace = spaceBetween+scoreLabelBackgroundHeight;
		
		startYPosition=-victoryMessageHeight/2-spaceBetween-scoreLabelBackgroundHeight*1/2;
		for(int i = 0; i<screenVictory;i++){
			possibleScoreLabelPositionsForVictoryScreen.Add(new Vector3( horizontalValueToBeUsed,startYPosition,zPosition));
			startYPosition-=alternateRowsSpace;
		}


		// The left column is thinned first, so that afterwards it holds exactly
		// numberOfPlayersInFirstColumn entries and the right column's indices can be offset by
		// that count. For three players the second row moves to y 0 and the third is removed,
		// leaving top, center and bottom, while the victory list just drops its second row.
		if(numberOfRowsInFirstColumn!=numberOfPlayersInFirstColumn){
			if(numberOfPlayersInFirstColumn==2){
				possibleScoreLabelPositions.RemoveAt(2);
				possibleScoreLabelPositions.RemoveAt(1);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(2);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(1);
			}
			else if(numberOfPlayersInFirstColumn==3){
				Vector3 vec = possibleScoreLabelPositions[1];
				vec.y = 0;
				possibleScoreLabelPositions[1] = vec;
				possibleScoreLabelPositions.RemoveAt(2);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(1);
			}
		}

		if(numberOfRowsInSecondColumn!=numberOfPlayersInSecondColumn){
			if(numberOfPlayersInSecondColumn==2){
				possibleScoreLabelPositions.RemoveAt(2+numberOfPlayersInFirstColumn);
				possibleScoreLabelPositions.RemoveAt(1+numberOfPlayersInFirstColumn);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(2+numberOfPlayersInFirstColumn);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(1+numberOfPlayersInFirstColumn);
			}
			else if(numberOfPlayersInSecondColumn==3){
				Vector3 vec = possibleScoreLabelPositions[1+numberOfPlayersInFirstColumn];
				vec.y = 0;
				possibleScoreLabelPositions[1+numberOfPlayersInFirstColumn] = vec;
				possibleScoreLabelPositions.RemoveAt(2+numberOfPlayersInFirstColumn);
				possibleScoreLabelPositionsForVictoryScreen.RemoveAt(1+numberOfPlayersInFirstColumn);
			}
		}
				
	}

	/// <summary>
	/// Called at game start and after each round. The final message content is set before the
	/// labels update. In countVersusScores mode a game start hides the columns and zeroes the
	/// labels; otherwise the columns slide in and start the chain through rotationDone and
	/// movementDone. The team and practice modes skip that chain and either start the countdown or
	/// show the final message.
	/// </summary>
	public void updateScores(bool duringGameStart, bool gameFinished, PlayerData gameWinner, TeamInGame teamWinner, int practiceScore, int oldRecord){

		pointsToWinMessage.hide();
		this.gameFinished=gameFinished;

		if(gameFinished){
			if(scoreBoardVersion == ScoreBoardVersion.countVersusScores){
				finalMessage.setWinner(gameWinner);
			}
			else if(scoreBoardVersion == ScoreBoardVersion.ShowTeamWinner){
				finalMessage.setWinner(teamWinner);
			}
			else if(scoreBoardVersion == ScoreBoardVersion.showPracticeScore){
				finalMessage.setPracticeScore(practiceScore, oldRecord, gameWinner);
			}
		}

		// Labels take their new scores here; the visible rotation to them happens later in
		// initializeRotation.
		updateLabels();

		if(scoreBoardVersion == ScoreBoardVersion.countVersusScores){
			if(duringGameStart){
				hideIndividualScores();

				setAllScoresToZeroImmediately();
				gameController.startCountdownForNewRound(timeUntilCountdownDuringGameStart);

			}
			else
				moveColumnsInPosition();
		}
		else if(scoreBoardVersion == ScoreBoardVersion.ShowTeamWinner){
			if(duringGameStart){
				gameController.startCountdownForNewRound(timeUntilCountdownDuringGameStart);
			}
			else{
				showFinalMessage();
			}


		}
		else if(scoreBoardVersion == ScoreBoardVersion.showPracticeScore){
			if(duringGameStart){
				gameController.startCountdownForNewRound(timeUntilCountdownDuringGameStart);
			}
			else{
				showFinalMessage();
			}


		}

	}

	private void hideIndividualScores(){
		leftColumn.hide();
		rightColumn.hide();

		pointsToWinMessage.hide();

		for(int i = 0; allScoreLabels != null && i<allScoreLabels.Count; i++){
			allScoreLabels[i].hide();
		}
	}

	private void updateLabels(){
		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			scoreLabelsInUse[i].setNewScoreAndShowBonus();
		}
	}

	private void initializeRotation(){
		labelsRotated=0;

		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			// The first label waits longest: with four labels the delays are 3.4, 3.3, 3.2 and 3.1
			// seconds, so the last slot starts first and the first slot last.
			scoreLabelsInUse[i].rotateToCurrentScore(timeUntilRotation+0.1f*(scoreLabelsInUse.Count-i));
		}
	}

	private void initializeMovementToCorrectPosition(){
		labelsMoved=0;
		//se if the positions make something differen, from the lowest to the highest?
		//if yes, then start movement, if no, then start countdown?

		List<FreeForAllScoreLabel> originalList = new List<FreeForAllScoreLabel> (this.scoreLabelsInUse);
		scoreLabelsInUse.Sort();
		
		differenceInPosition =false;
		for(int i = 0; i<originalList.Count; i++){
			if(originalList[i]!=scoreLabelsInUse[i]){
				differenceInPosition=true;
				break;
			}
		}

		// After the final round the labels go to the victory slots, which leave room for the final
		// message.
		List<Vector3> possibleScoreLabelPositions = gameFinished?possibleScoreLabelPositionsForVictoryScreen: this.possibleScoreLabelPositions;



		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			// Each label is parented to the board while moving; the matching column transform is
			// passed along, the left one for the first numberOfPlayersInFirstColumn slots.
			scoreLabelsInUse[i].transform.parent = transform;
			scoreLabelsInUse[i].moveToNewPositionSlowly(possibleScoreLabelPositions[i], timeUntilMovement, transform,
			                                                                 i<numberOfPlayersInFirstColumn?leftColumn.transform:rightColumn.transform);
		}

		backgroundPanel.UpdatePanelPositions(false,false);
	}

	private void placeLabelsImmediately(){
		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			if(i<numberOfPlayersInFirstColumn){
				scoreLabelsInUse[i].transform.parent = leftColumn.transform;
			}else{
				scoreLabelsInUse[i].transform.parent = rightColumn.transform;
			}
			
			scoreLabelsInUse[i].setPositonImmediatelyWithXAsZero(possibleScoreLabelPositions[i]);
		}
	}



	public void setAllScoresToZeroImmediately(){
		//the scoreLabelsInUse without labels will still have the stacking order in use! the labels rotated are not changed
		scoreLabelsInUse.Sort();
		placeLabelsImmediately();
		for(int i = 0; i<scoreLabelsInUse.Count;i++){
			scoreLabelsInUse[i].setScoreToZeroImmediately();
		}
	}

	//this is only a start signal, the labels check wherever the summy is at the end of it to set the correct player
	public void rotationDone(FreeForAllScoreLabel label){
		// The sequence continues only when every label in use has reported.
		labelsRotated++;
		if(labelsRotated==scoreLabelsInUse.Count){
			initializeMovementToCorrectPosition();
			//if nothing moves, start the countdown
			if(SomeSortOfMovementHappens()==false&&!gameFinished){
				gameController.startCountdownForNewRound(timeUntilCountdownIfNoChange);
				// The points-to-win message is placed at the height of the top slot.
				pointsToWinMessage.show(timeUntilPointsLeftMessageIfNoChange, possibleScoreLabelPositions[0].y);
			}
			if(SomeSortOfMovementsHappensButOnlyBecauseOfBackgroundMoving()&&!gameFinished){
				gameController.startCountdownForNewRound(timeUntilCountdownIfOnlyBackgroundChange);
				pointsToWinMessage.show(timeUntilPointsLeftMessageIfOnlyBackgroundChange, possibleScoreLabelPositions[0].y);
			}

		}
	}

	/// <summary>
	/// True when the order changed or MicroButtonManager reports no big buttons in use.
	/// </summary>
	bool SomeSortOfMovementHappens(){
		return differenceInPosition||MicroButtonManager.Instance.anyBigButtonsInUse()==false;
	}

	/// <summary>
	/// True only when the order is unchanged and no big buttons are in use.
	/// </summary>
	bool SomeSortOfMovementsHappensButOnlyBecauseOfBackgroundMoving(){
		return differenceInPosition==false&&MicroButtonManager.Instance.anyBigButtonsInUse()==false;
	}

	//after the movement signal, the labels check if everything is in the right position, and then emit the start countdown signal
	public void movementDone(FreeForAllScoreLabel label){
		labelsMoved++;
		if(labelsMoved == scoreLabelsInUse.Count){
			if(gameFinished){
				showFinalMessage();
			}
			else if(SomeSortOfMovementHappens()&&!SomeSortOfMovementsHappensButOnlyBecauseOfBackgroundMoving()){
				pointsToWinMessage.show(timeUntilPointsLeftMessage, possibleScoreLabelPositions[0].y);
				gameController.startCountdownForNewRound(timeUntilCountdown);
			}
		}
	}







	/// <summary>
	/// Called directly in team and practice modes, and by movementDone once a finished game's
	/// labels have settled.
	/// </summary>
	public void showFinalMessage(){


		finalMessage.BecomeVisible(timeUntilFinalMessage);
	}

	/// <summary>
	/// Callback once the final message has appeared; it chains the restart message with the given
	/// animation type.
	/// </summary>
	public void finalMessageAppeared(ScoreBoardFinalMessage.FinalAnimationType finalAnimationType){
		finalRestartMessage.show(timeUntilRestartCountdown, timeUntilTouchMenuMessage, finalAnimationType);
	}


	private void moveColumnsInPosition(){
		// Reset before the columns start moving, so ScoreBoardColumnMovedIntoPosition counts only
		// this round's arrivals.
		numberOfColumnsMovedIntoPositon = 0;
		rightColumn.moveIntoScreen();
		leftColumn.moveIntoScreen();

	}

	private void setColumnsInPosition(){
		rightColumn.setIntoScreen();
		leftColumn.setIntoScreen();
	}

	internal void ScoreBoardColumnMovedIntoPosition(ScoreBoardColumn scoreBoardColumn) {
		//if the left and right are in position
		numberOfColumnsMovedIntoPositon ++;
		// With no right-column players the first arrival starts the rotation; otherwise the
		// rotation waits for the second.
		if(numberOfPlayersInSecondColumn==0||numberOfColumnsMovedIntoPositon>1){
			initializeRotation ();
		}
	}

	internal void deactivateScoreBoard(){
		pointsToWinMessage.hide();
		leftColumn.gameObject.SetActive(false);
		rightColumn.gameObject.SetActive(false);
	}
}
