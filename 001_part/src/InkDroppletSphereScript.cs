/*
 * Precomputes, for every colour ID, the vertex colour arrays the RageSpline mesh gets when filled
 * with that colour, with its highlight colour and with each step of a fade, and then swaps those
 * stored arrays into the mesh instead of rebuilding it. The caches are static and shared by all
 * spheres, so initializeDroppletColors and initializeExplosionColors must run before
 * changeColorAndDisableFlash, FixedUpdateCustom or initializeExplosion index them by
 * ColorContainer.ID. initializeEachOne must run before advanceExplosion, which writes to the
 * cached mesh. FixedUpdateCustom runs the flashing as a small counter-driven state machine that
 * flashOnce and flashContinuously start.
 */
using UnityEngine;
using System.Collections.Generic;

public class InkDroppletSphereScript : MonoBehaviour {

	public ColorContainer color;
	public Color32 colorShowoff;
	public RageSpline rageSpline;
	
	/// <summary>
	/// Static, so the last sphere that runs initializeDroppletColors fills it for every sphere.
	/// </summary>
	static List<Color32[]> allPossibleColors; //[x] = id. bei [id] steht die dropplet halofarbe
	static List<Color32[]> allHighlightingColors; //[x] = id. bei [id] steht die dropplet halofarbe	
	InkDroppletScript owner;
	Mesh mesh;


	public ColorContainer getColor() {
		return color;
	}
	
	public void setProperties(float vertexDensity, float aliasingWidth) {
		// The vertex count is the density times 4, rounded up; for example, 2.3 gives 9.2, which
		// becomes 10.
		rageSpline.SetVertexCount((int) Mathf.Ceil(vertexDensity*4));
		rageSpline.SetAntialiasingWidth(aliasingWidth);
		rageSpline.RefreshMesh ();
	}
	
	
	public void initializeEachOne (InkDroppletScript owner) {
		this.owner = owner;
		// The mesh is cached here for advanceExplosion, so this call has to come first.
		mesh = rageSpline.Mfilter.mesh;
	}

	//jede Kugel hat ein Array für jede Farbe für sich
	public void initializeDroppletColors() {
		
		allPossibleColors = new List<Color32[]>();
		allHighlightingColors = new List<Color32[]>();
		List<ColorContainer> possibleColors = GlobalColors.getPlayerColorsCopyPlusWhitPlusBlackPlusTeamColors();		
		for (int i = 0; i < possibleColors.Count; i++) {
				rageSpline.SetFillColor1(possibleColors[i].Color);		
				rageSpline.RefreshMesh(false, false, false);
				// Entry i holds the vertex colours for possibleColors[i]; lookups use
				// ColorContainer.ID as that index.
				allPossibleColors.Add(rageSpline.Mfilter.mesh.colors32);
		}

		for (int i = 0; i < possibleColors.Count; i++) {
				// This second pass walks the same list in the same order, so the highlight arrays
				// line up index for index with allPossibleColors.
				rageSpline.SetFillColor1(possibleColors[i].getButtonHighlightColor());		
				rageSpline.RefreshMesh(false, false, false);
				allHighlightingColors.Add(rageSpline.Mfilter.mesh.colors32);
		}		
	}
	
	
	public void changeColorAndDisableFlash(ColorContainer newColor) {
		// Clearing flashing first stops a later FixedUpdateCustom step from writing a highlight
		// over the new colour.
		flashing = false;
		color = newColor;
		colorShowoff = newColor.Color;
		rageSpline.Mfilter.mesh.colors32 = allPossibleColors[newColor.ID];
	}
	
	
	const int flashCounterMax = 5;
	
	bool flashOnlyOnce = true;
	public void flashContinuously() {
		flashing = true;
		flashedNormalColor = true;
		// Setting the counter to int.MaxValue makes the next FixedUpdateCustom call exceed
		// flashCounterMax at once, so the highlight shows immediately.
		flashCounter = int.MaxValue;
		flashOnlyOnce = false;
		// When this is false, the first return to the normal colour only resets the counter, so
		// the first highlight stays up through one more phase.
		firstFlashSkipped = false;
	}
	
	public void flashOnce() {
		flashing = true;
		flashedNormalColor = true;
		flashCounter =  int.MaxValue;
		flashOnlyOnce = true;
		firstFlashSkipped = true;
	}
	
	
	bool flashing;
	bool flashedNormalColor;
	int flashCounter;
	bool firstFlashSkipped;

	
	public void setVisible(bool visible) {
		rageSpline.Visible = visible;
	}
	
	public void FixedUpdateCustom() {
		// After each switch the counter restarts at 0 and has to climb past flashCounterMax (5),
		// so the next switch happens on the seventh call after it.
		if (flashing) {
			if (flashedNormalColor) {  // flash highlight color
				if (flashCounter > flashCounterMax) {
					rageSpline.Mfilter.mesh.colors32 = allHighlightingColors[color.ID];
					flashedNormalColor = false;
					flashCounter = 0;
				} else {
					flashCounter++;
				}
			} else { // flash real color
				if (flashCounter > flashCounterMax) {
					if (firstFlashSkipped) {
						rageSpline.Mfilter.mesh.colors32 = allPossibleColors[color.ID];
						flashCounter = 0;
						flashedNormalColor = true;
					} else {
						flashCounter = 0;
						firstFlashSkipped = true;
						flashedNormalColor = true;
					}
					// In flashOnce mode this ends after one highlight phase, with the normal colour
					// written back above.
					if (flashOnlyOnce) { // stop flashing also on the normal color
						flashing = false;
					}
				} else {
					flashCounter++;
				}
			}
		}
	}
	
	/// <summary>
	/// The mesh colours are not restored here; whatever array is showing stays until
	/// changeColorAndDisableFlash writes a new one.
	/// </summary>
	public void reset() {
		flashing = false;
		flashedNormalColor = false;
	}
	
	public void advanceExplosion() {
		// The index must stay below numberOfFades (43), and initializeExplosion must have selected
		// currentFadeColors.
		mesh.colors32 = currentFadeColors[owner.TimeStepsForExplosionPassed];
	}
	
	public void initializeExplosion() {
		currentFadeColors = allPossibleFadeColors[color.ID];
	}
	List<Color32[]> currentFadeColors;
	static List<List<Color32[]>> allPossibleFadeColors;

	
	//jede Kugel hat ein Array für jede Farbe für sich
	internal void initializeExplosionColors()
	{				
		// advanceExplosion indexes the per-colour lists with 0 to 42.
		int numberOfFades = 43;
		
		List<ColorContainer> possibleColors = GlobalColors.getPlayerColorsCopyPlusWhitPlusBlackPlusTeamColors();		
		
		allPossibleFadeColors = new List<List<Color32[]>>();		
		for (int i = 0; i < possibleColors.Count; i++) {
			// Each colour gets numberOfFades fill colours. Each one is applied and its mesh
			// colours are stored, so allPossibleFadeColors[i][j] is fade step j of colour i.
			List<Color32> progression = possibleColors[i].getFadeProgression(255, numberOfFades);
				allPossibleFadeColors.Add(new List<Color32[]>());
			for (int j = 0; j < numberOfFades; j++) {
				rageSpline.SetFillColor1(progression[j]);		
				rageSpline.RefreshMesh(false, false, false);	
				allPossibleFadeColors[i].Add(rageSpline.Mfilter.mesh.colors32);
			}
		}
		
	}
}
