/*
 * Builds and tracks the goal walls of both teams. Team 1's walls come from the scene, and team 2's
 * are a clone of their parent turned 180 degrees. initializeForNewGame rebuilds the walls only
 * when scale, colours or training mode have changed, then applies golden-goal mode and starts a
 * round. WallDisappearing and wallGone receive the wall concerned: they update the per-team
 * counters, sounds and an achievement timer, and tell the game controller when a side has lost
 * every wall. FixedUpdateCustom must be called on every physics step to advance all walls.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalWallManager : MonoBehaviour
{
    private const int playFieldHalfWidth = 40;
    private const int normalNumberOfWallsPerSide = 3;
    private const float timeForCompleteWallDestructionToAwardAchievement = 12f;
    public int wallsGoneTeam1;
    public int wallsGoneTeam2;
    public Transform Team1WallParent;
    public Transform Team2WallParent;
    private TeamInGame team1;
    private TeamInGame team2;
    private ColorContainer team1Color;
    private ColorContainer team2Color;
    public List<GoalWall> team1Walls;
    private List<GoalWall> allWalls = new List<GoalWall>();
    private List<GoalWall> team1WallsList = new List<GoalWall>();
    private List<GoalWall> team2Walls = new List<GoalWall>();
    private UniversalGameController gameController;
    private bool trainingMode;
    private bool wallsBuiltInTrainingMode;
    private bool goldenGoal;
    /// <summary>
    /// Static, so every manager shares it. It is 1 in golden-goal mode and 3 otherwise, and it sets
    /// both the round's wall count and the loss threshold.
    /// </summary>
    private static int numberOfWallsPerSide = normalNumberOfWallsPerSide;
    /// <summary>
    /// Starts at -1, so the first call sees a change whenever the global pixel scale has any other
    /// value, and builds the walls.
    /// </summary>
    private float lastPixelPerWorldUnit = -1f;
    /// <summary>
    /// Index 0 is team 1 and index 1 is team 2. Each entry holds the time when that side's first
    /// wall began disappearing while the side still had all three walls.
    /// </summary>
    private float[] timeOfFirstWallDestroyed = new float[2];
    public bool OneTeamBasicallyLostAlready
    {
        get
        {
            return oneTeamBasicallyLostAlready;
        }
    }
    /// <summary>
    /// Set once a side's last wall starts going, or on any wall in golden goal. It selects which
    /// explosion sound plays and is cleared by newRound.
    /// </summary>
    private bool oneTeamBasicallyLostAlready;

    /// <summary>
    /// Decremented when a wall starts disappearing. The public wallsGone counters, by contrast,
    /// rise only when a wall has finished going.
    /// </summary>
    private int wallsLeftTeam1;
    private int wallsLeftTeam2;

    public void initializeForNewGame(TeamInGame team1, TeamInGame team2, UniversalGameController gameController)
    {
        oneTeamBasicallyLostAlready = false;
        this.team1 = team1;
        this.team2 = team2;
        this.gameController = gameController;
        trainingMode = GlobalData.GameMode == GameMode.GoalPractice;
        // In goal practice both sides belong to team 1, so the team cannot tell the walls apart.
        // wallGone and WallDisappearing therefore use membership of team2Walls instead.
        if (trainingMode)
        {
            this.team2 = this.team1;
        }

        goldenGoal = !trainingMode && GoalGoldenGoalDataController.GoldenGoalModifier == GoldenGoalModification.On;
        // Rebuilds the walls when the pixel scale, either team colour, or training versus normal
        // mode differs from the last build; otherwise the existing walls are reused.
        if (lastPixelPerWorldUnit != GlobalData.getPixelPerWorldUnit() || !team1.TeamColor.sameColor(team1Color) || !team2.TeamColor.sameColor(team2Color) || trainingMode != wallsBuiltInTrainingMode)
        {
            lastPixelPerWorldUnit = GlobalData.getPixelPerWorldUnit();
            wallsBuiltInTrainingMode = trainingMode;
            transform.localScale = new Vector3(GlobalData.getMapZoom(), GlobalData.getMapZoom(), 1);
            if (Team2WallParent != null)
            {
                // Removes the previous clone before cloning again, so team-2 walls do not pile up
                // across games.
                Destroy(Team2WallParent.gameObject);
            }

            team1WallsList = new List<GoalWall>();
            team2Walls = new List<GoalWall>();
            allWalls = new List<GoalWall>();
            team1Color = team1.TeamColor;
            team2Color = team2.TeamColor;
            for (int i = 0; i < team1Walls.Count; i++) {
                team1Walls[i].initializeEverything(this.team1, this, true);
                team1WallsList.Add(team1Walls[i]);
                allWalls.Add(team1Walls[i]);
            }
            // Team 2's walls are a copy of team 1's parent, turned 180 degrees about the view axis
            // so they sit mirrored on the opposite side.
            GameObject team2ObjectWallsParent = (GameObject)Instantiate(Team1WallParent.gameObject);
            Team2WallParent = team2ObjectWallsParent.transform;
            Team2WallParent.parent = transform;
            Team2WallParent.localScale = Vector3.one;
            Team2WallParent.Rotate(Vector3.forward, 180f);
            // Passing true also finds inactive children, so walls hidden by an earlier golden-goal
            // game are still collected.
            GoalWall[] walls2 = Team2WallParent.GetComponentsInChildren<GoalWall>(true);
            for (int i = 0; i < walls2.Length; i++) {
                walls2[i].initializeEverything(this.team2, this, false);
                team2Walls.Add(walls2[i]);
                allWalls.Add(walls2[i]);
            }
        }

        // Golden goal keeps only index 0 on each side. This assumes team2Walls pairs index for
        // index with team1WallsList, which holds because the walls are cloned from the same
        // parent.
        if (goldenGoal)
        {
            numberOfWallsPerSide = 1;
            for (int i = 1; i < team1WallsList.Count; i++)
            {
                team1WallsList[i].gameObject.SetActive(false);
                team2Walls[i].gameObject.SetActive(false);
            }
        }
        else
        {
            numberOfWallsPerSide = normalNumberOfWallsPerSide;
            for (int i = 0; i < team1WallsList.Count; i++)
            {
                team1WallsList[i].gameObject.SetActive(true);
                team2Walls[i].gameObject.SetActive(true);
            }
        }

        // The wall lists and numberOfWallsPerSide must be settled before newRound, which resets
        // walls by index up to that count.
        newRound();
    }

    private void newRound()
    {
        oneTeamBasicallyLostAlready = false;
        wallsGoneTeam1 = 0;
        wallsGoneTeam2 = 0;
        wallsLeftTeam1 = numberOfWallsPerSide;
        wallsLeftTeam2 = numberOfWallsPerSide;
        timeOfFirstWallDestroyed[0] = 0f;
        timeOfFirstWallDestroyed[1] = 0f;
        float timeOfFirstInitiation = 0f;
        float delayDiffBetweenInitiations = 0.2f;
        float delay = timeOfFirstInitiation;
        // Staggers the appearance: with three walls the delays are 0, 0.2 and 0.4 seconds, and
        // both sides use the same timing.
        for (int i = 0; i < numberOfWallsPerSide; i++)
        {
            team1WallsList[i].resetAndAppear(delay);
            delay += delayDiffBetweenInitiations;
        }
        delay = timeOfFirstInitiation;
        for (int i = 0; i < numberOfWallsPerSide; i++)
        {
            team2Walls[i].resetAndAppear(delay);
            delay += delayDiffBetweenInitiations;
        }
    }

    public void FixedUpdateCustom()
    {
        for (int i = 0; i < allWalls.Count; i++)
        {
            allWalls[i].FixedUpdateCustom();
        }
    }

    public void wallGone(GoalWall goalWall)
    {
        // In training the team is the same on both sides, so list membership decides which counter
        // rises; any wall not found in team2Walls counts for team 1.
        if (trainingMode)
        {
            for (int i = 0; i < team2Walls.Count; i++)
            {
                if (goalWall == team2Walls[i])
                {
                    wallsGoneTeam2++;
                    // Equality rather than >= makes the game controller hear about each side only
                    // once per round.
                    if (wallsGoneTeam2 == numberOfWallsPerSide)
                    {
                        gameController.allPointWallsGoneForTeam(team2);
                    }
                    return;
                }
            }
            wallsGoneTeam1++;
            if (wallsGoneTeam1 == numberOfWallsPerSide)
            {
                gameController.allPointWallsGoneForTeam(team1);
            }
        }
        else if (goalWall.Team.sameTeam(team1))
        {
            wallsGoneTeam1++;
            if (wallsGoneTeam1 == numberOfWallsPerSide)
            {
                gameController.allPointWallsGoneForTeam(team1);
            }
        }
        else
        {
            wallsGoneTeam2++;
            if (wallsGoneTeam2 == numberOfWallsPerSide)
            {
                gameController.allPointWallsGoneForTeam(team2);
            }
        }
    }

    public void goalWallHitByFriendlyBullet()
    {
        gameController.goalWallHitByFriendlyBullet();
    }

    internal float GoalsLeft()
    {
        // Sum of the walls not yet disappearing on both sides, returned as a float.
        return wallsLeftTeam1 + wallsLeftTeam2;
    }

    internal float GoalsLeftPerTeam(Teams teams)
    {
        if (teams == Teams.Team1)
        {
            return wallsLeftTeam1;
        }
        else
        {
            return wallsLeftTeam2;
        }
    }

    internal void WallDisappearing(GoalWall goalWall)
    {
        bool bothSidesPresent = false;
        // Checked before the decrement, so the background changes only if both sides still had
        // walls before this one started going.
        if (wallsLeftTeam1 != 0 && wallsLeftTeam2 != 0)
        {
            bothSidesPresent = true;
        }

        // Membership is used because in training mode both sides share one team.
        if (!team2Walls.Contains(goalWall))
        {
            // Only a side that still has all three walls records a start time. In golden goal a
            // side starts with 1, so no time is recorded and no award is possible.
            if (wallsLeftTeam1 == normalNumberOfWallsPerSide)
            {
                timeOfFirstWallDestroyed[0] = Time.time;
            }
            else if (wallsLeftTeam1 == 1)
            {
                if (numberOfWallsPerSide == normalNumberOfWallsPerSide)
                {
                    // Awards the achievement if a side loses all three walls within 12 seconds.
                    // For example, a first wall at 30 s and a last wall at 40 s gives 10 < 12, so
                    // it is awarded.
                    if (Time.time - timeOfFirstWallDestroyed[0] < timeForCompleteWallDestructionToAwardAchievement)
                    {
                        SteamStatsAndAchievements.getInstance().SetWreckingBallAchievedThisGame();
                    }
                }
            }
            wallsLeftTeam1--;
        }
        else
        {
            if (wallsLeftTeam2 == normalNumberOfWallsPerSide)
            {
                timeOfFirstWallDestroyed[1] = Time.time;
            }
            else if (wallsLeftTeam2 == 1)
            {
                if (numberOfWallsPerSide == normalNumberOfWallsPerSide)
                {
                    if (Time.time - timeOfFirstWallDestroyed[1] < timeForCompleteWallDestructionToAwardAchievement)
                    {
                        SteamStatsAndAchievements.getInstance().SetWreckingBallAchievedThisGame();
                    }
                }
            }
            wallsLeftTeam2--;
        }

        if (bothSidesPresent && !trainingMode)
        {
            gameController.ChangeBackgroundForGoalOrWallDisappeared();
        }

        // Chooses the sound. Golden goal always plays the normal explosion and marks a side as
        // lost. Once a side is lost, later walls play the normal sound. The wall that first
        // empties either side plays the final-wall sound.
        if (numberOfWallsPerSide == 1) //is golden goal
        {
            AudioManager.Instance.GoalWallExplodes(goalWall);
            oneTeamBasicallyLostAlready = true;
        }
        else if (oneTeamBasicallyLostAlready)
        {
            AudioManager.Instance.GoalWallExplodes(goalWall);
        }
        else if (wallsLeftTeam1 == 0 || wallsLeftTeam2 == 0)
        {
            AudioManager.Instance.GoalWallExplodes_Last(goalWall);
            oneTeamBasicallyLostAlready = true;
        }
        else
        {
            AudioManager.Instance.GoalWallExplodes(goalWall);
        }
    }
}
