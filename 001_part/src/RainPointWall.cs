/*
 * Moves one rain point wall through its states. initialize colours the wall for its team, picks
 * that team's shared fade tables and leaves the wall hidden and disabled. resetAndAppear restores
 * it to full colour and makes it collidable again, and a hit from an unfriendly bullet calls
 * disappear. While the wall is disappearing, FixedUpdateCustom grows the graphic and swaps in
 * precomputed vertex colour arrays on each step, then disables the object and reports wallGone to
 * the manager. The fade tables are static, are shared by all walls, and must be built by
 * initializeFadingColors before initialize runs on any wall.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RainPointWall : MonoBehaviour
{    
    public enum RainPointWallState { disappearing, appearing, disabled, normal };

    public RageSpline graphics;
    public GameObject wallCollider;

    private RainPointWallState currentState = RainPointWallState.disabled;

    public RainPointWallState CurrentState
    {
        get
        {
            return currentState;
        }
    }
    private TeamInGame team;
    public TeamInGame Team
    {
        get
        {
            return team;
        }
    }

    /// <summary>
    /// The collider moves between these layers: a team layer while the wall can be hit, and the
    /// no-collision layer once it starts disappearing.
    /// </summary>
    private const int noCollisionAtAllLayer = 23;
    private const int team1WallLayer = 26;
    private const int team2WallLayer = 28;
    
    /// <summary>
    /// Alpha of the wall's fill colour at rest; the fade progressions are generated from it.
    /// </summary>
    private const byte standardTransparency = 70;
    private const float maxFadingZoom = 350f;
    private float maximumXZoom;
    private float currentXZoom;
    private Vector3 zoomChangeDisappear;
    private RainPointWallManager manager;

    private int currentStepsToAppear;
    private int currentStepsToDisappear;

    /// <summary>
    /// The outer index is the team (0 for team 1, 1 for team 2) and the inner index is the
    /// animation step. Each entry is a whole vertex-colour array for the mesh.
    /// </summary>
    private static List<List<Color32[]>> allFadeOutColors;
    private List<Color32[]> currentFadeOutColors;
    private static List<List<Color32[]>> allFadeInColors;
    private List<Color32[]> currentFadeInColors;
    private static int maximumStepsToDisappear = 125;
    private static int maximumStepsToAppear = 25;

    private Mesh mesh;
    private float opticalDepthStandard;
    private float delayToAppear;

    public bool isGoldenGoalWall;

    public void initialize(TeamInGame team, RainPointWallManager manager)
    {
        this.team = team;
        this.manager = manager;
        Color32 newColor = team.TeamColor.Color;
        graphics.SetFillColor1(new Color32(newColor.r, newColor.g, newColor.b, standardTransparency));
        // Per-step growth in x and y: (350 - 1) / 125 = 2.792. The 124 growing steps bring the
        // scale from 1 to about 347.2.
        zoomChangeDisappear = new Vector3((maxFadingZoom - 1f) / (float)maximumStepsToDisappear, (maxFadingZoom - 1f) / (float)maximumStepsToDisappear, 0);
        gameObject.SetActive(true);
        graphics.RefreshMesh(false, false, false);
        // Each wall takes its own goal depth. resetAndAppear moves the graphic back to this depth
        // after disappear has moved it to an explosion layer.
        opticalDepthStandard = GlobalOpticalLayers.getNextGoalLayer();
        graphics.transform.position = new Vector3(graphics.transform.position.x, graphics.transform.position.y, opticalDepthStandard);
        // The mesh is cached, and the animation later writes the colour arrays straight into it
        // without refreshing the spline.
        mesh = graphics.Mfilter.mesh;
        
        // If the static tables have not been built yet, indexing them here throws a
        // NullReferenceException.
        if (this.team.TeamNumber == Teams.Team1)
        {
            currentFadeOutColors = allFadeOutColors[0];
            currentFadeInColors = allFadeInColors[0];
        }
        else
        {
            currentFadeOutColors = allFadeOutColors[1];
            currentFadeInColors = allFadeInColors[1];
        }
        gameObject.SetActive(false);
        currentState = RainPointWallState.disabled;
    }

    public void initializeFadingColors()
    {
        allFadeOutColors = new List<List<Color32[]>>();
        allFadeOutColors.Add(new List<Color32[]>());
        allFadeOutColors.Add(new List<Color32[]>());
        // This wall's mesh serves as the template. The captured arrays are later assigned to every
        // wall's mesh, which relies on those meshes having this mesh's vertex count.
        Mesh mesh = graphics.Mfilter.mesh;
        List<Color32> colorProgression1 = GlobalData.Team1.TeamColor.getFadeProgression(standardTransparency, maximumStepsToDisappear);
        for (int i = 0; i < colorProgression1.Count; i++)
        {
            graphics.SetFillColor1(colorProgression1[i]);
            graphics.RefreshMesh(false, false, false);
            allFadeOutColors[0].Add(mesh.colors32);
        }
        List<Color32> colorProgression2 = GlobalData.Team2.TeamColor.getFadeProgression(standardTransparency, maximumStepsToDisappear);
        for (int i = 0; i < colorProgression2.Count; i++)
        {
            graphics.SetFillColor1(colorProgression2[i]);
            graphics.RefreshMesh(false, false, false);
            allFadeOutColors[1].Add(mesh.colors32);
        }

        allFadeInColors = new List<List<Color32[]>>();
        allFadeInColors.Add(new List<Color32[]>());
        allFadeInColors.Add(new List<Color32[]>());
        List<Color32> colorProgression3 = GlobalData.Team1.TeamColor.getFadeProgression(standardTransparency, maximumStepsToAppear);
        // Reversed so that the fade-in plays the same kind of progression backwards.
        colorProgression3.Reverse();
        for (int i = 0; i < colorProgression3.Count; i++)
        {
            graphics.SetFillColor1(colorProgression3[i]);
            graphics.RefreshMesh(false, false, false);
            allFadeInColors[0].Add(mesh.colors32);
        }
        List<Color32> colorProgression4 = GlobalData.Team2.TeamColor.getFadeProgression(standardTransparency, maximumStepsToAppear);
        colorProgression4.Reverse();
        for (int i = 0; i < colorProgression4.Count; i++)
        {
            graphics.SetFillColor1(colorProgression4[i]);
            graphics.RefreshMesh(false, false, false);
            allFadeInColors[1].Add(mesh.colors32);
        }
    }

    public void resetAndAppear(float delay)
    {
        delayToAppear = delay;
        if (team.TeamNumber == Teams.Team1)
        {
            wallCollider.layer = team1WallLayer;
        }
        else
        {
            wallCollider.layer = team2WallLayer;
        }
        graphics.transform.position = new Vector3(transform.position.x, transform.position.y, opticalDepthStandard);
        graphics.transform.localScale = Vector3.one;
        // Shows the last fade-in entry, which is the end of the reversed progression, so the wall
        // appears at its resting colour.
        mesh.colors32 = currentFadeInColors[currentFadeInColors.Count - 1];
        currentState = RainPointWallState.normal;
        currentStepsToAppear = 0;
        gameObject.SetActive(true);
    }

    public void disappear()
    {
        // Guards against repeat hits, so the manager is told only once and the animation is not
        // restarted.
        if (currentState != RainPointWallState.disappearing)
        {
            wallCollider.layer = noCollisionAtAllLayer;
            currentState = RainPointWallState.disappearing;
            currentStepsToDisappear = 0;
            graphics.transform.position = new Vector3(graphics.transform.position.x, graphics.transform.position.y, GlobalOpticalLayers.getNextGeneralExplosionLayer());
            // The manager hears about the wall as soon as it starts going. wallGone follows only
            // when the animation ends, 125 fixed steps later.
            manager.WallDisappearing(this);
        }
    }

    public void FixedUpdateCustom()
    {
        if (currentState.Equals(RainPointWallState.appearing))
        {
            // Waits out the delay first, and only then counts the 25 fade-in steps.
            if (delayToAppear >= 0)
            {
                delayToAppear -= Time.deltaTime;
                if (delayToAppear <= 0)
                {
                    graphics.Visible = true;
                }
            }
            else
            {
                currentStepsToAppear++;
                if (currentStepsToAppear == maximumStepsToAppear)
                {
                    currentState = RainPointWallState.normal;
                }
                else
                {
                    mesh.colors32 = currentFadeInColors[currentStepsToAppear];
                }
            }
        }
        else if (currentState.Equals(RainPointWallState.disappearing))
        {
            currentStepsToDisappear++;

            // On step 125 the wall is switched off and reported gone. Steps 1 to 124 index the
            // fade-out table, so each table needs at least 125 entries.
            if (currentStepsToDisappear == maximumStepsToDisappear)
            {
                gameObject.SetActive(false);
                currentState = RainPointWallState.disabled;
                manager.wallGone(this);
            }
            else
            {
                graphics.transform.localScale += zoomChangeDisappear;
                mesh.colors32 = currentFadeOutColors[currentStepsToDisappear];
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The same bullet check runs for solid and trigger contacts, whichever kind of collider
        // the bullet has.
        if (collision.collider.transform.CompareTag("Bullet"))
        {
			InkDroppletScript bullet = collision.collider.gameObject.GetComponent<InkDroppletCollider>().inkDroppletScript;
            // A wall is removed only by an unfriendly bullet, only while it is in the normal
            // state, and never on an evil team.
            if (!bullet.isFriendly(this) && currentState == RainPointWallState.normal && !team.IsEvil)
            {
                disappear();
                bullet.ReturnToWhiteAfterRainWallHit();
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.transform.CompareTag("Bullet"))
        {
			InkDroppletScript bullet = collider.gameObject.GetComponent<InkDroppletCollider>().inkDroppletScript;
            if (!bullet.isFriendly(this) && currentState == RainPointWallState.normal && !team.IsEvil)
            {
                disappear();
                bullet.ReturnToWhiteAfterRainWallHit();
            }
        }
    }

    internal void setInvisible()
    {
        graphics.Visible = false;
    }
}
