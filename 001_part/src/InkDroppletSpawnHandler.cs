/*
 * Works out how many ink dropplets a game starts each round with, then releases them from a queue
 * over fixed time steps and places each one. newGame reads the game mode and the quantity and
 * position modifiers, and stores the initial count and the mode flags. newRound clears the pool
 * and refills the queue. FixedUpdateCustom drains the queue at a fixed cadence through
 * spawnInkDropplet, which positions each dropplet for rain, goal or free placement. spawnDropplet
 * and PlayerDied add to the queue during play. customStart, newGame and newRound must run before
 * FixedUpdateCustom, since the manager and bounds are only set in newGame.
 */
using System.Collections.Generic;
using rails;
using UnityEngine;

public class InkDroppletSpawnHandler: MonoBehaviour
{
    /// <summary>
    /// FixedUpdateCustom spawns only once the counter exceeds this, and it increments only when it
    /// doesn't. After a spawn resets the counter to 0, four steps count it up to 4, and the fifth
    /// step spawns: one dropplet every 5 fixed steps.
    /// </summary>
    private const int timeStepsBetweenSpawns = 3;
    /// <summary>
    /// Used for the slower opening phase of rain mode. By the same counting as above, one dropplet
    /// is spawned every 17 fixed steps.
    /// </summary>
    private const int timeStepsBetweenInitialSpawns = 15;
    /// <summary>
    /// Margin subtracted from every bound edge before a random position is drawn, so free-placed
    /// dropplets stay at least 50 units inside the level.
    /// </summary>
    private const int droppletDistanceToWall = 50;
    private PrefabManager<InkDroppletScript> inkDroppletManager;
    private Bounds levelBounds;
    public UniversalGameController gameController;
    /// <summary>
    /// Fixed steps since the last spawn. Both queued and outside spawns reset it to 0.
    /// </summary>
    private int timeStepsSinceLastSpawn;
    /// <summary>
    /// Pending spawns. newRound sets it to the initial count, spawnDropplet adds to it, and only
    /// spawns made from FixedUpdateCustom subtract from it.
    /// </summary>
    private int numberOfInkDroppletsToSpawn;
    /// <summary>
    /// Counts only queued spawns in this round. While it is below the initial count, free placement
    /// uses the centre-or-edge ring rule in spawnInkDropplet.
    /// </summary>
    private int droppletsSpawnedNormallySinceRoundStart;
    private int numberOfInkDroppletsToSpawnInitially;
    private bool rainMode;
    private bool goalMode;
    private bool exponentialMode;
    private bool initialSpawnUnfinished;
    /// <summary>
    /// Rain spawn height and vertical direction. Both flip sign after every rain spawn, so
    /// dropplets alternate between entering from the top and from the bottom.
    /// </summary>
    private float nextRainSpawnYPosition;
    private float nextRainSpawnYVelocity;
    public InkDroppletCircleLeader circleLeader;
    public BlastSpawnHandler blastSpawnHandler;
    private SphereQuantityModification quantityModification;
    private bool spawnInRandomZoneOnly;
    private bool spawnInCenterOnly;
    private Vector2 randomZoneCenter;
    private static InkDroppletSpawnHandler instance;

    public static InkDroppletSpawnHandler Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Each list is indexed directly by GlobalData.getCurrentNumberOfPlayers(), with index 0
    /// meaning zero players. It needs an entry for every player count that can occur.
    /// </summary>
    public List<int> numberOfDroppletsInArenaTrainingModeStartingAtZeroPlayers = new List<int>();
    public List<int> numberOfDroppletsInTrailsTrainingModeStartingAtZeroPlayers = new List<int>();

    public List<int> numberOfDroppletsPlayArena = new List<int>();
    public List<int> numberOfDroppletsPlayTrails = new List<int>();
    public List<int> numberOfDroppletsPlayRain = new List<int>();
    public List<int> numberOfDroppletsPracticeRain = new List<int>();

    /// <summary>
    /// Must run before Instance is read. Until then the static stays null.
    /// </summary>
    public void customStart()
    {
        circleLeader.customStart();
        instance = this;
    }

    /// <summary>
    /// Walks only the objects the pool reports as active, and counts those whose HasBeenActivated
    /// returns true.
    /// </summary>
    public int GetNumberOfActivatedInkDropplets()
    {
        List<InkDroppletScript> activeObjects = inkDroppletManager.GetActiveObjects();

        int resultCount = 0;

        foreach (InkDroppletScript inkDropplet in activeObjects)
        {
            if (inkDropplet.HasBeenActivated())
            {
                resultCount++;
            }
        }

        return resultCount;
    }

    /// <summary>
    /// Computes every setting into locals first and copies them into the fields at the end, so each
    /// mode branch must assign all of them. The queue itself is left empty until newRound.
    /// </summary>
    public void newGame(PrefabManager<InkDroppletScript> inkDroppletManager, Bounds levelBounds)
    {
        this.inkDroppletManager = inkDroppletManager;
        this.levelBounds = levelBounds;
        quantityModification = SphereQuantityModification.standard;
        bool exponentialMode;
        bool rainMode;
        bool goalMode;
        int initialSpawnAmount;
        bool spawnInRandomZoneOnly;
        bool spawnInCenterOnly;
        SphereSpawnPositionModification sphereSpawnPostion;

        if (GlobalData.GameMode == GameMode.ArenaPlay)
        {
            initialSpawnAmount = numberOfDroppletsPlayArena[GlobalData.getCurrentNumberOfPlayers()];
            rainMode = false;
            goalMode = false;
            quantityModification = ArenaSphereQuantityDataController
                .SphereQuantity;

            sphereSpawnPostion = ArenaSphereSpawnPositionDataController
                .SpawnPosition;

            if (quantityModification == SphereQuantityModification.More)
            {
                // Arena rounds down. For example, a base of 5 gives floor(9.0)=9 for More,
                // floor(17.5)=17 for Masses, floor(2.5)=2 for half and floor(1.25)=1 for
                // quartered.
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount * 1.8f);
            } else if (quantityModification == SphereQuantityModification.Masses)
            {
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount * 3.5f);
            } else if (quantityModification == SphereQuantityModification.half)
            {
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount / 2f);
            } else if (quantityModification == SphereQuantityModification.quartered)
            {
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount / 4f);
            }
        }
        else if (GlobalData.GameMode == GameMode.ArenaPractice)
        {
            initialSpawnAmount = numberOfDroppletsInArenaTrainingModeStartingAtZeroPlayers[GlobalData.getCurrentNumberOfPlayers()];
            rainMode = false;
            goalMode = false;
            quantityModification = SphereQuantityModification.standard;
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
        }
        else if (GlobalData.GameMode == GameMode.TrailsPlay)
        {
             sphereSpawnPostion = TrailsSphereSpawnPositionDataController
                .SpawnPosition;

            initialSpawnAmount = numberOfDroppletsPlayTrails[GlobalData.getCurrentNumberOfPlayers()];
            rainMode = false;
            goalMode = false;
            quantityModification = TrailsSphereQuantityDataController
                .SphereQuantity;

            if (quantityModification == SphereQuantityModification.More)
            {
                // Unlike Arena, Trails rounds More and Masses up. A base of 5 with Masses gives
                // ceil(17.5)=18, but halving and quartering still round down.
                initialSpawnAmount = Mathf.CeilToInt(initialSpawnAmount * 1.8f);
            }
            else if (quantityModification == SphereQuantityModification.Masses)
            {
                initialSpawnAmount = Mathf.CeilToInt(initialSpawnAmount * 3.5f);
            }
            else if (quantityModification == SphereQuantityModification.half)
            {
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount / 2f);
            }
            else if (quantityModification == SphereQuantityModification.quartered)
            {
                initialSpawnAmount = Mathf.FloorToInt(initialSpawnAmount / 4f);
            }
        }
        else if (GlobalData.GameMode == GameMode.TrailsPractice)
        {
            initialSpawnAmount = numberOfDroppletsInTrailsTrainingModeStartingAtZeroPlayers[GlobalData.getCurrentNumberOfPlayers()];
            rainMode = false;
            goalMode = false;
            quantityModification = SphereQuantityModification.standard;
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
        }
        else if (GlobalData.GameMode == GameMode.RainPlay)
        {
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
            initialSpawnAmount = numberOfDroppletsPlayRain[GlobalData.getCurrentNumberOfPlayers()];
            int minimumTeamCount = GlobalData.getSmallerTeamCount();
            rainMode = true;
            goalMode = false;

            // Rain handles only More and Masses here. Any other modifier keeps the table value,
            // apart from the Exponential and Single override below.
            quantityModification = RainSphereQuantityDataController.SphereQuantity;

            if (quantityModification == SphereQuantityModification.More)
            {
                // The cast truncates. A base of 4 gives 4*1.5+1=7 for More and 12 for Masses.
                initialSpawnAmount = (int)(initialSpawnAmount * 1.5f + 1);
            }
            else if (quantityModification == SphereQuantityModification.Masses)
            {
                initialSpawnAmount = (int)(initialSpawnAmount * 3f);
            }
        }
        else if (GlobalData.GameMode == GameMode.RainPractice)
        {
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
            initialSpawnAmount = numberOfDroppletsPracticeRain[GlobalData.getCurrentNumberOfPlayers()];
            rainMode = true;
            goalMode = false;
            quantityModification = SphereQuantityModification.standard;
        }
        else if (GlobalData.GameMode == GameMode.GoalPlay)
        {
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
            // Goal play starts from the smaller team size plus one, so a 2-versus-3 game starts
            // from 3.
            int minimumTeamSize = Mathf.Min(GlobalData.Team1.getMembers().Count, GlobalData.Team2.getMembers().Count);
            initialSpawnAmount = minimumTeamSize + 1;
            rainMode = false;
            goalMode = true;
            quantityModification = GoalSphereQuantityDataController.SphereQuantity;

            if (quantityModification == SphereQuantityModification.More)
            {
                // The factor falls from 2 with no players to 1.5 at a team size of 6. Mathf.Lerp
                // clamps t, so larger teams stay at 1.5. Team size 3 gives t=0.5, factor 1.75 and
                // ceil(4*1.75)=7.
                float factor = Mathf.Lerp(2f, 1.5f, minimumTeamSize / 6.0f);
                initialSpawnAmount = Mathf.CeilToInt(initialSpawnAmount * factor);
            }
            else if (quantityModification == SphereQuantityModification.Masses)
            {
                // Same scaling from 5 down to 3. Team size 3 gives factor 4, so 4*4=16 dropplets.
                float factor = Mathf.Lerp(5f, 3f, minimumTeamSize / 6.0f);
                initialSpawnAmount = Mathf.CeilToInt(initialSpawnAmount * factor);
            }
            else if (quantityModification == SphereQuantityModification.half)
            {
                // Rounds up. Team size 2 gives ceil(3/2)=2.
                initialSpawnAmount = Mathf.CeilToInt(initialSpawnAmount / 2f);
            }
        }
        else
        {
            sphereSpawnPostion = SphereSpawnPositionModification.standard;
            // The integer division already drops the remainder, so FloorToInt changes nothing.
            // With 5 players and evil avatars this gives 2+2=4. This fallback also runs in goal
            // mode.
            initialSpawnAmount = 2 + Mathf.FloorToInt(GlobalData.getCurrentNumberOfPlayersAndEvilAvatars() / 2);
            rainMode = false;
            goalMode = true;
            quantityModification = SphereQuantityModification.standard;
        }

        // Exponential and Single both start every round from one dropplet. Only Exponential also
        // turns on doubling in spawnDropplet.
        if (quantityModification == SphereQuantityModification.Exponential)
        {
            initialSpawnAmount = 1;
        }
        else if (quantityModification == SphereQuantityModification.Single)
        {
            initialSpawnAmount = 1;
        }

        if (quantityModification == SphereQuantityModification.Exponential)
        {
            exponentialMode = true;
        }
        else
        {
            exponentialMode = false;
        }

        // center and randomZone each select one placement rule. Any other value clears both flags,
        // giving free placement.
        if (sphereSpawnPostion == SphereSpawnPositionModification.center)
        {
            spawnInRandomZoneOnly = false;
            spawnInCenterOnly = true;
        }
        else if (sphereSpawnPostion == SphereSpawnPositionModification.randomZone)
        {
            spawnInRandomZoneOnly = true;
            spawnInCenterOnly = false;
        }
        else
        {
            spawnInRandomZoneOnly = false;
            spawnInCenterOnly = false;
        }

        this.spawnInCenterOnly = spawnInCenterOnly;
        this.spawnInRandomZoneOnly = spawnInRandomZoneOnly;
        this.exponentialMode = exponentialMode;
        this.rainMode = rainMode;
        this.goalMode = goalMode;
        this.numberOfInkDroppletsToSpawnInitially = initialSpawnAmount;
        
        // In goal mode the circle leader learns the initial count before any round starts.
        if (goalMode)
        {
            circleLeader.newGame(numberOfInkDroppletsToSpawnInitially);
        }
        
        numberOfInkDroppletsToSpawn = 0;
    }

    public void newRound()
    {
        if (spawnInRandomZoneOnly)
        {
            // In demo mode the zone centre is kept in a corner band. With min.x=-400 and
            // max.y=300, x falls between -350 and -300 and y between 225 and 250.
            if (DemoMode.DemoModeActivated())
            {
                randomZoneCenter = new Vector2(Random.Range(levelBounds.min.x + droppletDistanceToWall, levelBounds.min.x * 0.75f),
                    Random.Range(levelBounds.max.y * 0.75f, levelBounds.max.y - droppletDistanceToWall));
            }
            else
            {
                // Outside demo mode the zone centre can be anywhere in the level, inside the
                // 50-unit wall margin.
                randomZoneCenter = new Vector2(Random.Range(levelBounds.min.x + droppletDistanceToWall, levelBounds.max.x - droppletDistanceToWall),
                Random.Range(levelBounds.min.y + droppletDistanceToWall, levelBounds.max.y - droppletDistanceToWall));
            }
        }
        
        
        
        // All pooled dropplets are returned before the queue is refilled, so nothing from the
        // previous round stays on the field.
        inkDroppletManager.deactivateAllObjects();
        timeStepsSinceLastSpawn = 0;
        numberOfInkDroppletsToSpawn = numberOfInkDroppletsToSpawnInitially;

        // Resetting this count makes the first dropplets of every round use the centre-or-edge
        // ring placement again.
        droppletsSpawnedNormallySinceRoundStart = 0;
        
        if (rainMode)
        {
            // Rain starts with the slow initial cadence. With max.y=300 and a positive sign, the
            // first dropplet appears at y=295 moving with velocity -1 toward the other side, and
            // the next at y=-295 moving +1.
            initialSpawnUnfinished = true;
            int upOrDown = MathHelper.randomSign();
            nextRainSpawnYPosition = (levelBounds.max.y - 5) * upOrDown;
            nextRainSpawnYVelocity = -1 * upOrDown;
        }

        if (goalMode)
        {
            // In goal mode the circle leader is reset at the start of each round.
            circleLeader.reset();
        }
    }

    /// <summary>
    /// Only queues dropplets; FixedUpdateCustom does the actual spawning later. Exponential mode
    /// queues two at a time, so the count on the field can keep doubling.
    /// </summary>
    public void spawnDropplet(bool mightSpawnBonusDropplet)
    {
        if (exponentialMode)
        {
            numberOfInkDroppletsToSpawn += 2;
        }
        else
        {
            numberOfInkDroppletsToSpawn++;
        }
    }

    /// <summary>
    /// Spawns at most one dropplet per call, and only when the step counter has passed the current
    /// gap.
    /// </summary>
    public void FixedUpdateCustom()
    {
        if (numberOfInkDroppletsToSpawn > 0)
        {
            // The rain opening phase lasts until the queue first reaches zero after a spawn.
            // Dropplets queued during that phase also come at the slower rate.
            if (rainMode && initialSpawnUnfinished)
            {
                if (timeStepsSinceLastSpawn > timeStepsBetweenInitialSpawns)
                {
                    spawnInkDropplet(false);
                    if (numberOfInkDroppletsToSpawn == 0)
                    {
                        initialSpawnUnfinished = false;
                    }
                }
                else
                {
                    timeStepsSinceLastSpawn++;
                }
            }
            else
            {
                if (timeStepsSinceLastSpawn > timeStepsBetweenSpawns)
                {
                    spawnInkDropplet(false);
                }
                else
                {
                    timeStepsSinceLastSpawn++;
                }
            }
        }

        // The circle leader moves every step, whether or not anything is queued.
        if (goalMode)
        {
            circleLeader.updatePosition();
        }
    }

    /// <summary>
    /// Takes an inactive pooled dropplet and places it. With calledFromOutside true, the spawn
    /// leaves the queue and the round count alone. It still resets the step counter, which delays
    /// the next queued spawn.
    /// </summary>
    public InkDroppletScript spawnInkDropplet(bool calledFromOutside)
    {
        InkDroppletScript inkDroppletScript = inkDroppletManager.getInactiveObjectScript();
        inkDroppletScript.setGameController(gameController);

        if (rainMode)
        {
            inkDroppletScript.transform.position = new Vector3(0f, nextRainSpawnYPosition,
                inkDroppletScript.transform.position.z);
            inkDroppletScript.startMovingWithDirection(new Vector3(0f, nextRainSpawnYVelocity, 0f));
            // Flipping both values after each use makes consecutive rain dropplets enter from
            // opposite edges.
            nextRainSpawnYPosition = -nextRainSpawnYPosition;
            nextRainSpawnYVelocity = -nextRainSpawnYVelocity;
        }
        else if (goalMode)
        {
            // In goal mode the circle leader decides where the dropplet goes, so no position is
            // drawn here.
            circleLeader.followInCircle(inkDroppletScript);
            blastSpawnHandler.spawnedDroppletInGoalMode();
        }
        else
        {
            Vector2 inkDropletSpawnPosition;

            // Rejection sampling: points are drawn inside the map bounds minus the margin until
            // one lies within max.y/3 of the origin. With max.y=300, that is a radius of 100.
            // These bounds come from GlobalData, not levelBounds.
            if (spawnInCenterOnly)
            {
                Bounds bounds = GlobalData.getCurrentMapBounds();
                float referenceYDifference = bounds.max.y / 3f;
                Vector2 middle = new Vector2(0f, 0f);
                float actualYDifference = float.MaxValue;

                do
                {
                    inkDropletSpawnPosition = new Vector2(Random.Range(bounds.min.x + droppletDistanceToWall, bounds.max.x - droppletDistanceToWall),
                        Random.Range(bounds.min.y + droppletDistanceToWall, bounds.max.y - droppletDistanceToWall));
                    
                    actualYDifference = Vector2.Distance(middle, inkDropletSpawnPosition);

                } while (actualYDifference > referenceYDifference);
            } 
            else if (droppletsSpawnedNormallySinceRoundStart < numberOfInkDroppletsToSpawnInitially)
            {
                // Applies only to the round's first queued dropplets (fewer than the initial
                // count), so the opening layout avoids the middle ring of the map.
                if (spawnInRandomZoneOnly)
                {
                    Bounds bounds = GlobalData.getCurrentMapBounds();
                    float referenceYDifference = bounds.max.y / 3f;
                    float referenceYDifferenceDoubled = bounds.max.y * 0.85f;
                    float actualYDifference = float.MaxValue;
                    float yDifferenceToZoneCenter = float.MaxValue;
                    Vector2 middle = new Vector2(0f, 0f);

                    do
                    {
                        // The inner loop rejects points whose distance from the origin lies
                        // strictly between max.y/3 and 0.85*max.y. The outer loop then also
                        // requires the point to be within max.y/3 of the zone centre. With
                        // max.y=300, a point is kept only if it is within 100 or at least 255 from
                        // the origin, and within 100 of the zone centre.
                        do
                        {
                            inkDropletSpawnPosition = new Vector2(Random.Range(bounds.min.x + droppletDistanceToWall, bounds.max.x - droppletDistanceToWall),
                                Random.Range(bounds.min.y + droppletDistanceToWall, bounds.max.y - droppletDistanceToWall));
                    
                            actualYDifference = Vector2.Distance(middle, inkDropletSpawnPosition);
                            yDifferenceToZoneCenter = Vector2.Distance(randomZoneCenter, inkDropletSpawnPosition);
                            
                        } while (actualYDifference > referenceYDifference && actualYDifference < referenceYDifferenceDoubled);
                    } while (yDifferenceToZoneCenter > referenceYDifference);
                }
                else
                {
                    Bounds bounds = GlobalData.getCurrentMapBounds();
                    float referenceYDifference = bounds.max.y / 3f;
                    // Same ring rule without a zone. With max.y=300, distances from the origin
                    // strictly between 100 and 270 are redrawn.
                    float referenceYDifferenceDoubled = bounds.max.y * 0.9f;
                    float actualYDifference = float.MaxValue;
                    Vector2 middle = new Vector2(0f, 0f);

                    do
                    {
                        inkDropletSpawnPosition = new Vector2(Random.Range(bounds.min.x + droppletDistanceToWall, bounds.max.x - droppletDistanceToWall),
                            Random.Range(bounds.min.y + droppletDistanceToWall, bounds.max.y - droppletDistanceToWall));
                    
                        actualYDifference = Vector2.Distance(middle, inkDropletSpawnPosition);

                    } while (actualYDifference > referenceYDifference && actualYDifference < referenceYDifferenceDoubled);
                }
            }
            else if (spawnInRandomZoneOnly)
            {
                // Once the opening dropplets are placed, zone mode only requires a point within
                // levelBounds.max.y/3 of the zone centre, with no ring around the origin.
                float referenceYDifference = levelBounds.max.y / 3f;
                float yDifferenceToZoneCenter = float.MaxValue;
                Vector2 middle = new Vector2(0f, 0f);

                do
                {
                    inkDropletSpawnPosition = new Vector2(Random.Range(levelBounds.min.x + droppletDistanceToWall, levelBounds.max.x - droppletDistanceToWall),
                            Random.Range(levelBounds.min.y + droppletDistanceToWall, levelBounds.max.y - droppletDistanceToWall));
                    yDifferenceToZoneCenter = Vector2.Distance(randomZoneCenter, inkDropletSpawnPosition);

                } while (yDifferenceToZoneCenter > referenceYDifference);
            }
            else
            {
                // With no zone and no centre rule, later dropplets are placed uniformly inside the
                // wall margin.
                inkDropletSpawnPosition = new Vector2(Random.Range(levelBounds.min.x + droppletDistanceToWall, levelBounds.max.x - droppletDistanceToWall),
                    Random.Range(levelBounds.min.y + droppletDistanceToWall, levelBounds.max.y - droppletDistanceToWall));
            }

            // Only x and y change. The dropplet keeps its existing z.
            inkDroppletScript.transform.position = new Vector3(inkDropletSpawnPosition.x, inkDropletSpawnPosition.y, inkDroppletScript.transform.position.z);
        }
        timeStepsSinceLastSpawn = 0;
        // Outside spawns are extra, so they neither use up a queued dropplet nor advance the
        // round's opening-layout count.
        if (!calledFromOutside) 
        {
            numberOfInkDroppletsToSpawn--;
            droppletsSpawnedNormallySinceRoundStart++;
        }
        // The audio call receives whether the rain opening phase is still running. Outside rain
        // mode that flag is never set to true.
        AudioManager.Instance.DroppletSpawning(inkDroppletScript, initialSpawnUnfinished);
        return inkDroppletScript;
    }

    /// <summary>
    /// Adds to the queue through spawnDropplet (two entries in exponential mode) instead of
    /// spawning at once.
    /// </summary>
    public void spawnInkDroppletFromCircle()
    {
        spawnDropplet(false);
    }

    /// <summary>
    /// Same as the circle path: the dropplet is queued, not spawned immediately.
    /// </summary>
    public void spawnInkDroppletFromCenterColumn()
    {
        spawnDropplet(false);
    }

    /// <summary>
    /// Only Arena and Trails play queue dropplets when a player dies. The value passed decides the
    /// reduced modifiers: 4 queues one under both half and quartered, 2 only under half, and 1
    /// under neither. Standard and More queue one, Masses two, and Exponential and Single none.
    /// </summary>
    internal void PlayerDied(int playersDiedThisFrame)
    {
        if (GlobalData.GameMode == GameMode.ArenaPlay || GlobalData.GameMode == GameMode.TrailsPlay)
        {
            if (quantityModification == SphereQuantityModification.standard)
            {
                spawnDropplet(false);
            }
            else if (quantityModification == SphereQuantityModification.half)
            {
                if (playersDiedThisFrame % 2 == 0)
                {
                    spawnDropplet(false);
                }
            } else if (quantityModification == SphereQuantityModification.quartered)
            {
                if (playersDiedThisFrame % 4 == 0)
                {
                    spawnDropplet(false);
                }
            } else if (quantityModification == SphereQuantityModification.More)
            {
                spawnDropplet(false);
            } else if (quantityModification == SphereQuantityModification.Masses)
            {
                spawnDropplet(false);
                spawnDropplet(false);
            }
        }
    }
}
