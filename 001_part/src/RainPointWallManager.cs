/*
 * Builds and tracks the rain point walls, five per side. Team 1's walls are scene objects, and
 * team 2's are a clone of their parent turned 180 degrees. initializeForNewGame rebuilds the walls
 * when team colours change, first building the shared fade tables from one wall, then applies
 * golden-goal mode, map zoom, and a staggered start for the round. Walls report WallDisappearing
 * when hit and wallGone when their animation ends; these update the counters and sounds and tell
 * the game controller when a side has lost every wall. FixedUpdateCustom must run on every physics
 * step.
 */
using UnityEngine;
using System.Collections.Generic;

public class RainPointWallManager : MonoBehaviour {
    private const int playFieldHalfWidth = 40;
    private const int normalNumberOfWallsperSide = 5;
    
    public int wallsGoneTeam1;
    public int wallsGoneTeam2;    
    public Transform Team1WallParent;
    public List<RainPointWall> originalTeam1Walls;
    public Transform Team2WallParent;
    TeamInGame team1;
    TeamInGame team2;
    private ColorContainer team1Color;
    private ColorContainer team2Color;
    private UniversalGameController gameController;
    private List<RainPointWall> allWalls = new List<RainPointWall>();
    private List<RainPointWall> team1WallsList = new List<RainPointWall>();
    private List<RainPointWall> team2Walls = new List<RainPointWall>();
    private bool trainingMode;
    private bool goldenGoal;

    /// <summary>
    /// Static, so every manager shares it. It is 1 in golden-goal mode and 5 otherwise.
    /// </summary>
    private static int numberOfWallsPerSide = normalNumberOfWallsperSide;

    public bool OneTeamBasicallyLostAlready
    {
        get
        {
            return oneTeamBasicallyLostAlready;
        }
    }
    private bool oneTeamBasicallyLostAlready;

    private int wallsLeftTeam1;
    private int wallsLeftTeam2;

    public void initializeForNewGame(TeamInGame team1, TeamInGame team2, UniversalGameController gameController)
    {
        oneTeamBasicallyLostAlready = false;
        this.team1 = team1;
        this.team2 = team2;
        this.gameController = gameController;
        // Unlike the goal-wall manager, team2 is kept in practice mode, so the team still tells
        // the sides apart. Practice only suppresses background changes and golden goal.
        trainingMode = GlobalData.GameMode == GameMode.RainPractice;
        goldenGoal = !trainingMode && RainGoldenGoalDataController.GoldenGoalModifier == GoldenGoalModification.On;
        // Rebuilds only when a team colour differs from the last build; the fade tables depend on
        // those colours.
        if (!team1.TeamColor.sameColor(team1Color) || !team2.TeamColor.sameColor(team2Color))
        {
            if (Team2WallParent != null)
            {
                Destroy(Team2WallParent.gameObject);
            }

            team1WallsList = new List<RainPointWall>();
            team2Walls = new List<RainPointWall>();
            allWalls = new List<RainPointWall>();
            team1Color = team1.TeamColor;
            team2Color = team2.TeamColor;
            // The static fade tables must exist before any wall's initialize, which reads them.
            originalTeam1Walls[0].initializeFadingColors();
            for (int i = 0; i < originalTeam1Walls.Count; i++)
            {
                originalTeam1Walls[i].initialize(team1, this);
                team1WallsList.Add(originalTeam1Walls[i]);
                allWalls.Add(originalTeam1Walls[i]);
            }
            GameObject team2ObjectWallsParent = (GameObject)Instantiate(Team1WallParent.gameObject);
            Team2WallParent = team2ObjectWallsParent.transform;
            Team2WallParent.parent = transform;
            Team2WallParent.localScale = Vector3.one;
            Team2WallParent.Rotate(Vector3.forward, 180);
            // Passing true also finds inactive children, because initialize and golden-goal mode
            // leave walls inactive.
            RainPointWall[] walls2 = Team2WallParent.GetComponentsInChildren<RainPointWall>(true);
            for (int i = 0; i < walls2.Length; i++)
            {
                walls2[i].initialize(team2, this);
                team2Walls.Add(walls2[i]);
                allWalls.Add(walls2[i]);
            }
        }

        // Only walls flagged isGoldenGoalWall stay active. This pairs team2Walls with
        // team1WallsList index for index, which holds because they are cloned from the same
        // parent.
        if (goldenGoal)
        {
            numberOfWallsPerSide = 1;
            for (int i = 0; i < team1WallsList.Count; i++)
            {
                if (team1WallsList[i].isGoldenGoalWall)
                {
                    team1WallsList[i].gameObject.SetActive(true);
                }
                else
                {
                    team1WallsList[i].gameObject.SetActive(false);
                }
                if (team2Walls[i].isGoldenGoalWall)
                {
                    team2Walls[i].gameObject.SetActive(true);
                }
                else
                {
                    team2Walls[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            numberOfWallsPerSide = normalNumberOfWallsperSide;
            for (int i = 0; i < team1WallsList.Count; i++)
            {
                team1WallsList[i].gameObject.SetActive(true);
                team2Walls[i].gameObject.SetActive(true);
            }
        }
        
        // Applied on every call, not only on a rebuild, so zoom changes take effect even when the
        // walls are reused.
        transform.localScale = new Vector3(GlobalData.getMapZoom(), GlobalData.getMapZoom(), 1);
        
        newRound();
    }

    private void newRound()
    {
        oneTeamBasicallyLostAlready = false;
        wallsGoneTeam1 = 0;
        wallsGoneTeam2 = 0;
        wallsLeftTeam1 = numberOfWallsPerSide;
        wallsLeftTeam2 = numberOfWallsPerSide;
        // With five walls the delays are 2.0, 2.2, 2.4, 2.6 and 2.8 seconds per side.
        float timeOfFirstInitiation = 2f;
        float delayDiffBetweenInitiations = 0.2f;
        float delay = timeOfFirstInitiation;
        for (int i = 0; i < team1WallsList.Count; i++)
        {
            if (!goldenGoal || (team1WallsList[i].isGoldenGoalWall))
            {
                team1WallsList[i].resetAndAppear(delay);
            }
            // The delay advances even for skipped walls, so in golden goal the remaining wall
            // keeps the delay of its position.
            delay += delayDiffBetweenInitiations;
        }
        delay = timeOfFirstInitiation;
        for (int i = 0; i < team2Walls.Count; i++)
        {
            if (!goldenGoal || (team2Walls[i].isGoldenGoalWall))
            {
                team2Walls[i].resetAndAppear(delay);
            }
            delay += delayDiffBetweenInitiations;
        }
    }

    public void FixedUpdateCustom() {
        for (int i = 0; i < allWalls.Count; i++)
        {
            allWalls[i].FixedUpdateCustom();
        }
    }

    public void wallGone(RainPointWall rainPointWall)
    {
        if (rainPointWall.Team.sameTeam(team1))
        {
            wallsGoneTeam1++;
            // Equality rather than >= reports each side to the game controller only once per
            // round.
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

    internal float WallsLeft()
    {
        return wallsLeftTeam1 + wallsLeftTeam2;
    }

    internal float WallsLeftPerTeam(Teams teams)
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

    internal void WallDisappearing(RainPointWall rainPointWall)
    {
        bool bothSidesPresent = false;
        // Checked before the decrement, so the background changes only while both sides had walls
        // before this hit.
        if (wallsLeftTeam1 != 0 && wallsLeftTeam2 != 0)
        {
            bothSidesPresent = true;
        }

        if (rainPointWall.Team.TeamNumber == Teams.Team1)
        {
            wallsLeftTeam1--;
        }
        else
        {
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
            AudioManager.Instance.RainWallExplodes(rainPointWall);
            oneTeamBasicallyLostAlready = true;
        }
        else if (oneTeamBasicallyLostAlready)
        {
            AudioManager.Instance.RainWallExplodes(rainPointWall);
        }
        else if (wallsLeftTeam1 == 0 || wallsLeftTeam2 == 0) //last
        {
            AudioManager.Instance.RainWallExplodes_Final(rainPointWall);
            oneTeamBasicallyLostAlready = true;
        }
        else
        {
            AudioManager.Instance.RainWallExplodes(rainPointWall);
        }
    }
}
