/*
 * Describes one map: which play and practice modes it suits, its sort order per mode, its
 * localized name and the rail graphics under its rails object. customStart must run first, because
 * it collects the RageSpline and RailScript children that the vertex-density methods loop over.
 * Both density methods turn each rail's world X scale into a pixel length. They let the rail
 * chooser pick vertex density and antialiasing width, then rebuild the mesh.
 */
using UnityEngine;

public class Map : MonoBehaviour
{

    public GameObject rails;
    private RageSpline[] allRailGraphics;
	private RailScript[] allRails;
	
    public string nameIdentifier;
    public bool suitableForArenaPlay = false;
    public bool suitableForTrailsPlay = false;
    public bool suitableForRainPlay = false;
    public bool suitableForGoalPlay = false;
    public bool suitableForArenaPractice = false;
    public bool suitableForTrailsPractice = false;
    public bool suitableForRainPractice = false;
    public float arenaOrder = 0.0f;
    public float trailsOrder = 0.0f;
    public float rainOrder = 0.0f;
    public float goalOrder = 0.0f;
    public bool RepresentsRandomMap = false;
    public I2.Loc.Localize mapName;

    public void customStart(bool adjustRailDepth)
    {
        // Passing true includes inactive children, so hidden rails are also started and tuned.
        allRailGraphics = rails.GetComponentsInChildren<RageSpline>(true);
		allRails = rails.GetComponentsInChildren<RailScript>(true);

        for (int i = 0; i < allRails.Length; i++)
        {
            allRails[i].customStart(adjustRailDepth);
        }
    }

    public void setScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, 1.0f);
    }

    public void setupVertexDensity()
    {
        DensityAndAliasingChooser railChooser = DensityAndAliasingChooser.getRailChooser();
        for (int i = 0; i < allRailGraphics.Length; i++)
        {
            // Example: a lossy X scale of 2 at 100 pixels per world unit gives a 200-pixel length
            // for the chooser.
            float scaleLenght = allRailGraphics[i].transform.lossyScale.x;
            float pixelPerWorldUnit = GlobalData.getPixelPerWorldUnit();
            float scaleLenghtInPixel = scaleLenght * pixelPerWorldUnit;
            DensityAndAliasingData data = railChooser.getBestDensityAndAliasingDataFor(scaleLenghtInPixel);
            allRailGraphics[i].VertexDensity = data.VertexDensity;
            allRailGraphics[i].SetAntialiasingWidth(data.AliasingWidth);
            allRailGraphics[i].RefreshMesh();
        }
    }

    /// <summary>
    /// Works like setupVertexDensity, but scales against a fixed 1400-pixel render height drawn
    /// into a fraction of the screen. Example: a 1080-pixel screen at 0.5 gives 540 pixels, so each
    /// unit of scale counts as 540/1400 ≈ 0.386 pixels.
    /// </summary>
    public void setupVertexDensityForPresenter(float percentageOfHeight) {
        float renderTargetHeight = 1400.0f;
        float screenHeight = (float)Screen.height;
        float usedPixelHeight = screenHeight*percentageOfHeight;
        float pixelPerPixel = usedPixelHeight/renderTargetHeight;

        DensityAndAliasingChooser railChooser = DensityAndAliasingChooser.getRailChooser();
        for (int i = 0; i < allRailGraphics.Length; i++) {
            float scaleLenght = allRailGraphics[i].transform.lossyScale.x;
            float scaleLenghtInPixel = scaleLenght * pixelPerPixel;
            DensityAndAliasingData data = railChooser.getBestDensityAndAliasingDataFor(scaleLenghtInPixel);
            allRailGraphics[i].VertexDensity = data.VertexDensity;
            allRailGraphics[i].SetAntialiasingWidth(data.AliasingWidth);
            allRailGraphics[i].RefreshMesh();
        }
    }
}
