/*
 * Represents one small cell of a touch grid: it places itself, belongs to one BigTouchButton, and
 * plays a per-frame color fade over its background when pressed. initializeFadingColors fills a
 * static cache of vertex color arrays, one list per player color, by rendering each step of that
 * color's highlighting progression once. initializeHighlightingColor then picks the list at the
 * master button's color ID, startHighlighting resets the fade, and each updateHighlighting call
 * copies the next cached array into the mesh until the list runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using ClipperLib;

using Polygon = System.Collections.Generic.List<ClipperLib.IntPoint>;

public class MicroButton : MonoBehaviour
{
    public RageSpline background;
    public GameObject mover;
    public MicroButtonCollider button;
    /// <summary>
    /// Cell size in grid units, used for the padded outline polygon.
    /// </summary>
    private const int width = 5;
    private const int height = 5;

    private BigTouchButton bigButtonMaster;
    private int gridX;
    private int gridY;
    private Polygon polygonPlusExtraWidth;
    private int xPosition;
    private int yPosition;
    private float showTimeStart = 0;
    private MicroButtonManager manager;

    //highlightning
    private bool highlightingEnabled = false;
    private bool highlightingActive;
    private Color32 highlightingColor;
    private Color32 basicColor;
    private int highlightingPhase;
    private int maximumHighlightingPhase;

    //optimisation: highlighting fade processing
    private static List<List<Color32[]>> allFadingColors;
    /// <summary>
    /// List picked from allFadingColors for the master's color; null until
    /// initializeHighlightingColor succeeds.
    /// </summary>
    private List<Color32[]> currentFadingColors;
    //that's the actual mesh used by unity
    private Mesh backgroundMesh;

    public BigTouchButton BigButtonMaster
    {
        get
        {
            return bigButtonMaster;
        }
    }

    public int GridX
    {
        get
        {
            return gridX;
        }
    }

    public int GridY
    {
        get
        {
            return gridY;
        }
    }

    public bool HighlightingEnabled
    {
        get
        {
            return highlightingEnabled;
        }
    }

    public int XPosition
    {
        get
        {
            return xPosition;
        }
    }

    public int YPosition
    {
        get
        {
            return yPosition;
        }
    }

    /// <summary>
    /// Replaces the static cache shared by every MicroButton, and leaves this button's background
    /// filled with the last step of the last player color. Each stored array is the one colors32
    /// returned after that refresh, so replaying it later needs no spline work.
    /// </summary>
    public void initializeFadingColors()
    {
        allFadingColors = new List<List<Color32[]>>();

        List<ColorContainer> playerColors = GlobalColors.getPlayerColorsCopy();

        for (int i = 0; i < playerColors.Count; i++)
        {
            List<Color32> tempColors = playerColors[i].getHighlightingProgressionForButton();
            List<Color32[]> tempListAccuColors = new List<Color32[]>();

            for (int j = 0; j < tempColors.Count; j++)
            {
                background.SetFillColor1(tempColors[j]);
                background.RefreshMesh(false, false, false);
                tempListAccuColors.Add(background.Mfilter.mesh.colors32);
            }

            allFadingColors.Add(tempListAccuColors);
        }
    }



    /// <summary>
    /// Example: row 2, column 3, row height 6 and column width 6 give position (18, 12), and the
    /// outline spans (17, 11) to (24, 18), one unit beyond the 5 by 5 cell on every side.
    /// </summary>
    public void setGridPosition(int row, int column, int rowheight, int columnwidth)
    {
        gridX = column;
        gridY = row;
        xPosition = column * columnwidth;
        yPosition = row * rowheight;
        Vector3 temp = mover.transform.localPosition;
        temp.x = xPosition;
        temp.y = yPosition;
        mover.transform.localPosition = temp;

        polygonPlusExtraWidth = new Polygon();
        polygonPlusExtraWidth.Add(new IntPoint(xPosition - 1, yPosition - 1));
        polygonPlusExtraWidth.Add(new IntPoint(xPosition + width + 1, yPosition - 1));
        polygonPlusExtraWidth.Add(new IntPoint(xPosition + width + 1, yPosition + height + 1));
        polygonPlusExtraWidth.Add(new IntPoint(xPosition - 1, yPosition + height + 1));
    }

    public void setColor(ColorContainer color)
    {
        setColor(color.Color);
    }

    public void setColor(Color32 color)
    {
        background.SetFillColor1(color);
        background.RefreshMesh(false, false, false);
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller change this button's outline.
    /// </summary>
    public Polygon getPolygonWithWidthPlusTwo()
    {
        return polygonPlusExtraWidth;
    }

    public void setMasterInput(BigTouchButton bigButton)
    {
        bigButtonMaster = bigButton;
        button.setMasterInput(bigButton);
    }

    public void stopHighlighting()
    {
        background.Visible = false;
        highlightingActive = false;
    }

    public void disableHighlighting()
    {
        background.Visible = false;
        highlightingEnabled = false;
    }

    public void enableHighlighting()
    {
        highlightingEnabled = true;
    }

    public void setManager(MicroButtonManager manager)
    {
        this.manager = manager;
    }

    public bool initializeHighlightingColor()
    {
        // Succeeds only when the cache has an entry at the master color's ID; otherwise the
        // highlighting state is left as it was.
        if (MicroButton.allFadingColors.Count > this.BigButtonMaster.Color.ID)
        {
            this.currentFadingColors = MicroButton.allFadingColors[this.BigButtonMaster.Color.ID];
            this.highlightingEnabled = true;
            return true;
        }
        return false;
    }

    public void initializeVariables()
    {
        backgroundMesh = background.Mfilter.mesh;
    }

    /// <summary>
    /// In menu mode the fade list is picked again on every start, and a missing cache entry cancels
    /// the start.
    /// </summary>
    public void startHighlighting(float startTime)
    {
        if (highlightingEnabled)
        {
            //Init if necessray
            if (manager.PreparedForMenu)
            {
                bool success = initializeHighlightingColor();
                if (!success)
                {
                    return;
                }
            }

            background.Visible = true;
            highlightingPhase = 0;
            // Phases 0 through Count - 1 each show one array: with 10 steps the fade covers 10
            // update calls and the 11th hides the background.
            maximumHighlightingPhase = currentFadingColors.Count - 1;
            highlightingActive = true;
        }
    }
    /// <summary>
    /// Advances one step per call regardless of currentTime, so fade speed follows how often this
    /// is called.
    /// </summary>
    public void updateHighlighting(float currentTime)
    {
        if (highlightingActive)
        {
            if (highlightingPhase > maximumHighlightingPhase)
            {
                background.Visible = false;
                highlightingActive = false;
            }
            else
            {
                if (backgroundMesh == null)
                {
                    Debug.Log("null");
                }
                backgroundMesh.colors32 = currentFadingColors[highlightingPhase];
                highlightingPhase++;
            }
        }
    }

    /// <summary>
    /// Queues a highlight only when some big button is claimed by a player or the manager is in
    /// menu mode.
    /// </summary>
    public void pressedDown()
    {
        if (manager.anyBigButtonsInUse() || manager.PreparedForMenu)
        {
            manager.addHighlightingTast(this);
        }
    }

    /// <summary>
    /// Lets a big button end highlights only on cells it owns.
    /// </summary>
    internal void stopHighlightingIfOwner(BigTouchButton bigTouchButton)
    {
        if (this.bigButtonMaster == bigTouchButton)
        {
            stopHighlighting();
        }
    }
}
