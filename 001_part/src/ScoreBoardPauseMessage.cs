/*
 * Runs the restart countdown that follows the final message. show picks the starting count from
 * the game mode and player count, and copies every player's input. It then places the counter and
 * the touch-menu message around the victory message, using screen aspect and border margins, and
 * slides them in. When the counter's slide ends, startCountdown starts counting. From then on,
 * Update lowers the count once per second of unpaused time, or by a fixed step for each player who
 * presses. UpdatedCountdownValue refreshes the label and may pause once in one-switch mode. At
 * zero it checks the speedy achievement, restarts the game and notifies the audio.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreBoardPauseMessage : MonoBehaviour {

    /// <summary>
    /// Layout height in world units, which all positions below are scaled from.
    /// </summary>
    float standardScreenHeight = 500;

    public MoveInPlaceWithCurve moveInPlaceRestartCounter;
    public MoveInPlaceWithCurve moveInPlaceTouchMessage;

    public GameObject touchMenuMessage;
    public DynamicText touchMenuMessageText;

    public DynamicTextAddon counterAddon;

    public ScoreBoardScoreLabels controller;

    bool initialized = false;

    enum CountingState {
        idle,
        counting
    }
    CountingState countingState = CountingState.idle;


    /// <summary>
    /// Taken from Time.unscaledTime, so changes to the time scale do not affect the measurement.
    /// </summary>
    float timeOfGameRestartCountdownStartForSpeedyAchievement;
    public SteamStatsAndAchievements steamStatsAndAchievements;

    /// <summary>
    /// Counts are in whole ticks, and without presses each tick lasts one second of unpaused time.
    /// </summary>
    public int countdownTimeForPlayTeams = 15;
    public int countdownTimeForPlayFreeForAll = 15;
    public int countdownTimeForPractice = 10;
    public int countdownTimeForPracticeTeams = 30;

    float timeToSkipCountdownForSpeedyAchievement = 1f;

    int countdownValue;
    int originalCountdownValue;
    /// <summary>
    /// Carries the fraction of a second left toward the next automatic tick. Player presses reset
    /// it.
    /// </summary>
    float countdownTimePassedSinceIncrement;

    /// <summary>
    /// For example, with the default 2, two players pressing in the same frame take a count of 15
    /// down to 11.
    /// </summary>
    public int decrementCountdownByXXXPerPlayerInput = 2;

    public GameObject PauseButton;

    List<PlayerData> allPlayers;
    List<SingleButtonInput> allPlayerInputs;

    /// <summary>
    /// Limits the automatic one-switch pause to once per countdown. show and initialize clear it.
    /// </summary>
    bool didOneSwitchExtraPause;

    ScoreBoardFinalMessage.FinalAnimationType finalAnimationType;

    public BlastSpawnHandler blastSpawnHandler;

    /// <summary>
    /// Sets the flag on its first run, so startCountdown is subscribed only once however often show
    /// runs.
    /// </summary>
    private void initialize() {
        initialized = true;

        moveInPlaceRestartCounter.MovementStoppedEventHandler +=  startCountdown;

        didOneSwitchExtraPause = false;
    }

    public void show(float delayCounter, float delayTouch, ScoreBoardFinalMessage.FinalAnimationType finalAnimationType) {

        didOneSwitchExtraPause = false;

        // Inputs are captured here, so show must run before the countdown starts counting.
        allPlayers = GlobalData.getPlayers();

        allPlayerInputs = new List<SingleButtonInput>();
        for (int i = 0; i < allPlayers.Count; i++) {
            allPlayerInputs.Add(allPlayers[i].Input);

        }

        this.finalAnimationType = finalAnimationType;

        if (! initialized) {
            initialize();
        }

        // determine countdown length
        if (GlobalData.GameMode == GameMode.GoalPlay ||
            GlobalData.GameMode == GameMode.RainPlay) {

            countdownValue = countdownTimeForPlayTeams;

        } else if (GlobalData.GameMode == GameMode.FreeForAll ||
            GlobalData.GameMode == GameMode.TrailsPlay) {

            countdownValue = countdownTimeForPlayFreeForAll;

        } else if (GlobalData.getCurrentNumberOfPlayers() > 1) {
            // Every remaining mode counts as practice, and more than one player gets the longer
            // practice-teams count.
            countdownValue = countdownTimeForPracticeTeams;
        } else {
            countdownValue = countdownTimeForPractice;
        }

        // Kept unchanged so the one-switch pause can tell how far the count has dropped.
        originalCountdownValue = countdownValue;

        counterAddon.setText(countdownValue.ToString());
        counterAddon.setColor(GlobalColors.Black.Color);
        // Stays idle until the counter's slide-in stops and fires startCountdown.
        countingState = CountingState.idle;

        Vector2 borderMargin = GlobalData.getPlayfieldBorderMarginAtCurrentResolution();

        // For example, with margin y 0.1 and victoryMessageHeight 50, this gives 500 × 0.9 − 50 =
        // 400. The touch message then lands at y = 100 + 25 = 125 and the counter at −125.
        float standardScreenHeightInUnits = standardScreenHeight * (1 - borderMargin.y);
        standardScreenHeightInUnits -= controller.victoryMessageHeight;

        // For example, 1920×1080 with margin x 0 gives about 888.9, so the Rain layout offsets are
        // about ±222.
        float standardScreenWidthInUnits = standardScreenHeight *
            ((float)Screen.width / (float)Screen.height) *
            (1 - borderMargin.x);


        // The invisible positions keep their own y and take only the new x, so each element slides
        // straight to its visible spot.
        if ( GlobalData.GameMode == GameMode.RainPlay ||
             GlobalData.GameMode == GameMode.RainPractice ) {
            // landscapeMode
            moveInPlaceTouchMessage.invisiblePosition = new Vector3(
                standardScreenWidthInUnits / 4f, // above victory message and below Counter
                moveInPlaceTouchMessage.invisiblePosition.y,
                0);

            moveInPlaceTouchMessage.visiblePosition = new Vector3(
                standardScreenWidthInUnits / 4f,
                standardScreenHeightInUnits / 4f + controller.victoryMessageHeight / 2,
                0);


            moveInPlaceRestartCounter.invisiblePosition = new Vector3(
                -standardScreenWidthInUnits / 4f,
                moveInPlaceRestartCounter.invisiblePosition.y,
                0);

            moveInPlaceRestartCounter.visiblePosition = new Vector3(
                -standardScreenWidthInUnits / 4f,
                -standardScreenHeightInUnits / 4f - controller.victoryMessageHeight / 2,
                0);

        } else if (GlobalData.GameMode == GameMode.FreeForAll ||
             GlobalData.GameMode == GameMode.TrailsPlay ) {

            // free for all modes
            moveInPlaceTouchMessage.invisiblePosition = new Vector3(
                0, // directly above victory message
                moveInPlaceTouchMessage.invisiblePosition.y,
                0);

            moveInPlaceTouchMessage.visiblePosition = new Vector3(
                0,
                standardScreenHeightInUnits / 4f + controller.victoryMessageHeight / 2,
                0);


            moveInPlaceRestartCounter.invisiblePosition = new Vector3(
                0, // directly beneath victory message
                moveInPlaceRestartCounter.invisiblePosition.y,
                0);

            moveInPlaceRestartCounter.visiblePosition = new Vector3(
                0,
                -standardScreenHeightInUnits / 4f - controller.victoryMessageHeight / 2,
                0);


        } else {
            // normal
            moveInPlaceTouchMessage.invisiblePosition = new Vector3(
                0, // directly above Counter
                moveInPlaceTouchMessage.invisiblePosition.y,
                0);

            moveInPlaceTouchMessage.visiblePosition = new Vector3(
                0,
                standardScreenHeightInUnits / 4f + controller.victoryMessageHeight / 2,
                0);


            moveInPlaceRestartCounter.invisiblePosition = new Vector3(
                0, // directly beneath victory message
                moveInPlaceRestartCounter.invisiblePosition.y,
                0);

            moveInPlaceRestartCounter.visiblePosition = new Vector3(
                0,
                -standardScreenHeightInUnits / 4f - controller.victoryMessageHeight / 2,
                0);

        }

        gameObject.SetActive(true);

        // The touch-menu message appears and animates only while big buttons are in use; otherwise
        // it is switched off and only the counter moves.
        if (MicroButtonManager.Instance.anyBigButtonsInUse()) {

            moveInPlaceRestartCounter.moveToVisiblePosition(delayCounter);

            touchMenuMessage.SetActive(true);
            moveInPlaceTouchMessage.moveToVisiblePosition(delayTouch);
        } else {

            moveInPlaceRestartCounter.moveToVisiblePosition(delayCounter);

            touchMenuMessage.SetActive(false);
        }
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    void Update() {
        moveInPlaceTouchMessage.CustomUpdate();
        moveInPlaceRestartCounter.CustomUpdate();

        // The guard on a positive count means that, once zero is reached, Update never reports the
        // count again, so the restart fires only once.
        if (countingState == CountingState.counting && countdownValue > 0) {

            // get input, decrement for each pressing player

            int extraCount = 0;
            ColorContainer colorOfPlayer = GlobalColors.Black;
            for (int i = 0; i < allPlayerInputs.Count; i++) {
                // This is called for every input each frame, even those whose presses end up
                // unused, as startCountdown does to clear earlier presses.
                if (allPlayerInputs[i].wasPressedForRestartCounter()) {
                    extraCount++;
                    List<PlayerData> playersInGame = GlobalData.getPlayers();
                    // When several players press in the same frame, the colour of the last match
                    // in list order wins.
                    for (int j = 0; j < playersInGame.Count; j++) {
                        if (playersInGame[j].Input.equalInput(allPlayerInputs[i])) {
                            colorOfPlayer = playersInGame[j].Color;
                        }
                    }
                }

            }

            // Once the pause button is hidden for the final second, presses no longer shorten the
            // count and the normal ticking goes on.
            if (extraCount > 0 && PauseButton.activeSelf) {
                // Resetting the timer means the next automatic tick comes a full second after the
                // press.
                countdownTimePassedSinceIncrement = 0;

                int countdowDecrementValue = extraCount;
                // In one-switch mode, one step is taken per frame however many players pressed.
                if (OneSwitchManager.Instance.oneSwitchModeActive ) {
                    countdowDecrementValue = 1;
                }
                countdownValue -= countdowDecrementValue * decrementCountdownByXXXPerPlayerInput;

                // Clamping keeps the label from showing a negative number and ensures the zero
                // branch runs.
                if (countdownValue < 0) {
                    countdownValue = 0;
                }

                UpdatedCountdownValue(colorOfPlayer);

            } else if (! GlobalData.isGamePaused() ) {

                countdownTimePassedSinceIncrement += Time.deltaTime;

                // Pausing is blocked during the last 0.3 s of the final count.
                if (countdownValue == 1 && countdownTimePassedSinceIncrement > 0.7f) {
                    // it's time to disable pause for the last second, preventing pausing during this time

                    PauseButton.SetActive(false);
                }

                if (countdownTimePassedSinceIncrement > 1f) {
                    // Subtracting instead of zeroing keeps the overshoot. For example, 1.02 leaves
                    // 0.02, so ticks do not drift over time.
                    countdownTimePassedSinceIncrement -= 1;
                    countdownValue--;

                    UpdatedCountdownValue(GlobalColors.Black);
                }
            }
        }
    }

    void UpdatedCountdownValue(ColorContainer color)
    {
        counterAddon.setText(countdownValue.ToString());
        counterAddon.setColor(color.Color);

        if (OneSwitchManager.Instance.oneSwitchModeActive  && !didOneSwitchExtraPause ) {

            // The pause comes after 10 counts have passed, or after half the original count when
            // that is 10 or less. For example, 30 pauses at 20, 15 pauses at 5, and 10 pauses at
            // 5.
            int timeWhenFirstTimePaude = 10;

            if (timeWhenFirstTimePaude >= originalCountdownValue) {
                timeWhenFirstTimePaude = originalCountdownValue / 2;
            }

            if (originalCountdownValue - countdownValue >= timeWhenFirstTimePaude) {

                didOneSwitchExtraPause = true;

                MainMenuController.Instance.PauseGame();
            }
        }

        if (countdownValue == 0) {

            // A timed tick alone takes more than a second, so only presses can reach zero this
            // fast. For example, starting at 100.0 and reaching zero at 100.6 unlocks the
            // achievement.
            if ( (Time.unscaledTime - timeOfGameRestartCountdownStartForSpeedyAchievement) < timeToSkipCountdownForSpeedyAchievement) {
                steamStatsAndAchievements.SetSpeedyCountdownAchievedThisGame() ;
            }

            MainMenuController.Instance.goto_GameRestart_From_GameCountdown();

            AudioManager.Instance.GameRestartCountdownUpdated(0, true);

        } else {
            AudioManager.Instance.GameRestartCountdownUpdated(countdownValue, false);
        }
    }

    public void startCountdown()
    {
        timeOfGameRestartCountdownStartForSpeedyAchievement = Time.unscaledTime;

        for (int i = 0; i < allPlayerInputs.Count; i++) {
            // Clears presses collected during the slide-in, so they cannot cut the count as soon
            // as counting starts.
            allPlayerInputs[i].wasPressedForRestartCounter(); // reset button values, preventing extra time for accumulated button presses
        }

        // Starts the first automatic tick a full second from now.
        countdownTimePassedSinceIncrement = 0;
        countingState = CountingState.counting;
    }
}
