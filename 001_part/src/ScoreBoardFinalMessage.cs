/*
 * Fills in and animates the two-line end-of-round banner: a name or score line on a coloured
 * background, and a second line with a random winner phrase or a practice record message. One of
 * the two setWinner overloads or setPracticeScore must run before BecomeVisible, because they set
 * the record flags and the animation type that BecomeVisible and appeared pass on. BecomeVisible
 * starts the winner rotation and then the bonus slide. When the slide stops, appeared reports the
 * animation type to the controller and the blast spawner. Update drives both animations by hand
 * every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using I2.Loc;


public class ScoreBoardFinalMessage : MonoBehaviour {

    public enum FinalAnimationType {
        PracticeRecord,
        PracticeNoRecord,
        VersusEnd,
        TeamEnd
    }


    public ScoreBoardScoreLabels controller;

    public DynamicText winnerName;
    public RageSpline winnerBackground;
    public DynamicText secondLine;

    public RotateInPlaceWithCurve winnerParent;

    public MoveInPlaceWithCurve bonusMessageParent;

    bool initialized = false;

    /// <summary>
    /// Only setPracticeScore can set these to true; every setter clears them first. BecomeVisible
    /// passes them to the rotation, and the setters pass them to the audio.
    /// </summary>
    bool newRecord = false;
    bool nearlyNewRecord = false;

    public BlastSpawnHandler blastSpawnHandler;

    /// <summary>
    /// Set by whichever setter ran last, and read only in appeared.
    /// </summary>
    FinalAnimationType finalAnimationType;


    public Localize team1Name;
    public Localize team2Name;

    public List<Localize> teamWinnerMessages;
    public List<Localize> versusWinnerMessages;


    public Localize practiceScoreMessageSinglePlayer;
    public Localize practiceScoreMessageSinglePlayerSinglePoint;

    public Localize practiceScoreMessageMultiPlayer;
    public Localize practiceScoreMessageMultiPlayerSinglePoint;

    public Localize practiceOnlyOneMoreForTheRecord;

    public Localize practiceNoRecordSinglePlayer;
    public Localize practiceNoRecordMultiPlayer;

    public Localize practiceNewRecord;


    /// <summary>
    /// The bonus slide is scheduled to start when the rotation ends. For example, delay 0.5 with
    /// appearingDuration 0.8 starts the slide at 1.3.
    /// </summary>
    public void BecomeVisible(float delay) {
        if (! initialized) {
            initialize();
        }
        gameObject.SetActive(true);

        winnerParent.rotateToVisibility(delay, nearlyNewRecord, newRecord);
        bonusMessageParent.moveToVisiblePosition(delay + winnerParent.appearingDuration);
    }


    void initialize()
    {
        initialized = true;

        // The bonus message starts last, so the end of its movement marks the point where the
        // whole banner has appeared.
        bonusMessageParent.MovementStoppedEventHandler +=  appeared;
    }

    public void appeared()
    {
        controller.finalMessageAppeared(finalAnimationType);
        blastSpawnHandler.SpawnRandomBlastsForEndAnimation(finalAnimationType);
    }


    public void setWinner(TeamInGame winnerTeam) {
        // reset bools
        newRecord = false;
        nearlyNewRecord = false; // "one more point for the record!"

        string winnerString;
        if (winnerTeam.TeamNumber == Teams.Team1) {
            winnerString = LocalizationManager.GetTermTranslation(team1Name.Term);
        } else {
            winnerString = LocalizationManager.GetTermTranslation(team2Name.Term);
        }
        winnerName.SetText(winnerString);
        winnerBackground.fillColor1 = winnerTeam.TeamColor.Color;
        winnerBackground.RefreshMesh();

        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Count-1
        // can be picked. The list must not be empty.
        Localize newMessage = teamWinnerMessages[UnityEngine.Random.Range(0, teamWinnerMessages.Count)];

        secondLine.SetText(LocalizationManager.GetTermTranslation(newMessage.Term));
        secondLine.color = GlobalColors.Black.Color;

        // Both flags were just cleared, so team results always reach the audio as neither a record
        // nor a near record.
        AudioManager.Instance.GameWinnerDecided(nearlyNewRecord, newRecord);

        finalAnimationType = FinalAnimationType.TeamEnd;
    }


    public void setWinner(PlayerData winnerPlayer) {
        // reset bools
        newRecord = false;
        nearlyNewRecord = false; // "one more point for the record!"

        string winnerString;
        // Versus winners are named by their colour's name, not by a localized term.
        winnerString = winnerPlayer.Color.getName();
        winnerName.SetText(winnerString);
        winnerBackground.fillColor1 = winnerPlayer.Color.Color;
        winnerBackground.RefreshMesh();

        Localize newMessage = versusWinnerMessages[UnityEngine.Random.Range(0, versusWinnerMessages.Count)];

        secondLine.SetText(LocalizationManager.GetTermTranslation(newMessage.Term));
        secondLine.color = GlobalColors.Black.Color;

        AudioManager.Instance.GameWinnerDecided(nearlyNewRecord, newRecord);

        finalAnimationType = FinalAnimationType.VersusEnd;
    }

    void Update() {
        bonusMessageParent.CustomUpdate();
        winnerParent.CustomUpdate();
    }


    public void hide()
    {
        gameObject.SetActive(false);
    }



    /// <summary>
    /// The banner type starts as PracticeNoRecord and becomes PracticeRecord only when the old
    /// record is beaten.
    /// </summary>
    internal void setPracticeScore(int practiceScore, int oldRecord, PlayerData bestPlayer) {
        // + NEW RECORD if beaten old record!!!

        // One more point for record if equal to oldRecord

        finalAnimationType = FinalAnimationType.PracticeNoRecord;

        // reset bools
        newRecord = false;
        nearlyNewRecord = false; // "one more point for the record!"

        string displayText;
        // Each player count has a plural term, whose "XXX" is replaced by the score, and a
        // single-point term used as is. For example, a score of 7 with two players gives the
        // multiplayer text with "XXX" replaced by "7".
        if (GlobalData.getCurrentNumberOfPlayers() > 1) {
            if (practiceScore != 1) {
                displayText = LocalizationManager.GetTermTranslation(practiceScoreMessageMultiPlayer.Term);
                displayText = displayText.Replace("XXX", practiceScore.ToString());

            } else {
                displayText = LocalizationManager.GetTermTranslation(practiceScoreMessageMultiPlayerSinglePoint.Term);

            }

        } else {
            if (practiceScore != 1) {
                displayText = LocalizationManager.GetTermTranslation(practiceScoreMessageSinglePlayer.Term);
                displayText = displayText.Replace("XXX", practiceScore.ToString());

            } else {
                displayText = LocalizationManager.GetTermTranslation(practiceScoreMessageSinglePlayerSinglePoint.Term);
            }
        }


        winnerName.SetText(displayText);

        // A random player's colour is used when no last victim is known, when training ends at the
        // first death, or in Rain and Goal practice. Otherwise the last player to die this round
        // supplies the colour.
        if (UniversalGameController.endTrainingAfterFirstDeath ||
            UniversalGameController.LastPlayerToDieThisRound == null || GlobalData.GameMode == GameMode.RainPractice || GlobalData.GameMode == GameMode.GoalPractice) {
            winnerBackground.fillColor1 = GlobalData.getPlayers()[UnityEngine.Random.Range(0, GlobalData.getPlayers().Count)].Color.Color;
        } else {
            winnerBackground.fillColor1 = UniversalGameController.LastPlayerToDieThisRound.color;
        }
        winnerBackground.RefreshMesh();


        // With oldRecord 12, a score of 12 shows the one-more-point line, 13 shows the new-record
        // line and switches the animation type, and 9 shows the no-record text with "XXX" replaced
        // by "12".
        if (practiceScore == oldRecord) {
            secondLine.SetText(LocalizationManager.GetTermTranslation(practiceOnlyOneMoreForTheRecord.Term));
            nearlyNewRecord = true;

        } else if ( practiceScore > oldRecord) {
            finalAnimationType = FinalAnimationType.PracticeRecord;
            secondLine.SetText(LocalizationManager.GetTermTranslation(practiceNewRecord.Term));
            newRecord = true;

        } else {
            string noRecordText;
            if (GlobalData.getCurrentNumberOfPlayers() > 1) {
                noRecordText = LocalizationManager.GetTermTranslation(practiceNoRecordMultiPlayer.Term);

            } else {
                noRecordText = LocalizationManager.GetTermTranslation(practiceNoRecordSinglePlayer.Term);
            }
            noRecordText = noRecordText.Replace("XXX", oldRecord.ToString());

            secondLine.SetText(noRecordText);
        }

        secondLine.color = GlobalColors.Black.Color;

        // Unlike the setWinner overloads, this call can carry a true flag.
        AudioManager.Instance.GameWinnerDecided(nearlyNewRecord, newRecord);
    }
}
