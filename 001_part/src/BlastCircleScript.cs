/*
 * Recolours a RageSpline circle by swapping precomputed vertex-colour arrays into its mesh instead
 * of regenerating geometry. initializeCircleColors fills three static tables that every instance
 * shares: one array per player, team, white and black colour, a fade-out sequence per colour for
 * normal and end animations, and one reversed fade-in sequence appended as the last fade entry.
 * setupVariables must cache the mesh, and initializeCircleColors must run, before any colour or
 * fade call. Each captured array fits only meshes with the vertex count the spline had when the
 * tables were built.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlastCircleScript : MonoBehaviour {
	public RageSpline spline;
	private ColorContainer color;
	/// <summary>
	/// Indexed by ColorContainer.ID, so every ID passed in must be a valid position in the list
	/// GlobalColors returned during initialisation.
	/// </summary>
	private static List<Color32[]> allPossibleColors;

	public Color32 colorShowoff;
	private Mesh mesh;

	private static List<List<Color32[]>> allPossibleFadeColors;
	private int currentFadeOutProgress;
	private List<Color32[]> currentFadeColors;
	private int currentFadeInProgress;

	private static List<List<Color32[]>> allPossibleFadeColorsEndAnimation;
	private bool endAnimation;

	public ColorContainer getColor() {
		return color;
	}

	public void setProperties(float vertexDensity, float aliasingWidth) {
		// Four vertices per unit of density, rounded up: a density of 2.3 gives ceil(9.2) = 10.
		spline.SetVertexCount((int)Mathf.Ceil(vertexDensity*4.0f));
		spline.SetAntialiasingWidth(aliasingWidth);
		spline.RefreshMesh();
	}

	public void initializeCircleColors(int fadeOutSteps, int fadeInSteps,
	                                   ColorContainer fadeInColor,
	                                   int fadeOutStepsEndAnimation,
	                                   AnimationCurve animationCurve) {
		allPossibleColors = new List<Color32[]>();
		List<ColorContainer> possibleColors = 
			GlobalColors.getPlayerColorsCopyPlusWhitPlusBlackPlusTeamColors();
		for(int c=0; c<possibleColors.Count; c++) {
			spline.SetOutlineColor1(possibleColors[c].Color);
			spline.RefreshMesh(false, false, false);
			// Reading colors32 returns a new array, so each entry stays a separate snapshot after
			// the spline is recoloured again.
			allPossibleColors.Add(spline.Mfilter.mesh.colors32);
		}
		allPossibleFadeColors = new List<List<Color32[]>>();
		for(int c=0; c<possibleColors.Count; c++) {
			List<Color32> fadeColorList = 
				possibleColors[c].getFadeProgression(255, fadeOutSteps+1, animationCurve);
			allPossibleFadeColors.Add(new List<Color32[]>());
			for(int i=0; i<fadeOutSteps; i++) {
				spline.SetOutlineColor1(fadeColorList[i]);
				spline.RefreshMesh(false, false, false);
				allPossibleFadeColors[c].Add(spline.Mfilter.mesh.colors32);
			}
		}
		allPossibleFadeColorsEndAnimation = new List<List<Color32[]>>();
		for(int c=0; c<possibleColors.Count; c++) {
			List<Color32> fadeColorList = 
				possibleColors[c].getFadeProgression(255, fadeOutStepsEndAnimation+1);
			allPossibleFadeColorsEndAnimation.Add(new List<Color32[]>());
			for(int i=0; i<fadeOutStepsEndAnimation; i++) {
				spline.SetOutlineColor1(fadeColorList[i]);
				spline.RefreshMesh(false, false, false);
				allPossibleFadeColorsEndAnimation[c].Add(spline.Mfilter.mesh.colors32);
			}
		}
		List<Color32> fadeInColorList = 
			fadeInColor.getFadeProgression(255, fadeInSteps+1);
		allPossibleFadeColors.Add(new List<Color32[]>());
		for(int i=0; i<fadeInSteps; i++) {
			spline.SetOutlineColor1(fadeInColorList[i]);
			spline.RefreshMesh(false, false, false);
			allPossibleFadeColors[allPossibleFadeColors.Count-1].Add(spline.Mfilter.mesh.colors32);
		}
		// Reversed so the fade-in plays the progression from its last captured step back to the
		// first.
		allPossibleFadeColors[allPossibleFadeColors.Count-1].Reverse();
	}

	public void changeColor(ColorContainer newColor) {
		color = newColor;
		colorShowoff = newColor.Color;
		mesh.colors32 = allPossibleColors[newColor.ID];
	}

	public void startFadeOut(ColorContainer fadeColor, bool endAnimation) {
		this.endAnimation = endAnimation;
		if(endAnimation) {
			currentFadeColors = allPossibleFadeColorsEndAnimation[fadeColor.ID];
		} else {
			currentFadeColors = allPossibleFadeColors[fadeColor.ID];
		}
		currentFadeOutProgress = 0;
		mesh.colors32 = currentFadeColors[currentFadeOutProgress];
	}

	/// <summary>
	/// There is no bounds check: calling this more times than the current sequence has entries
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	public void advanceFadeOut() {
		mesh.colors32 = currentFadeColors[currentFadeOutProgress];
		currentFadeOutProgress++;
	}

	public void startFadeIn() {
		endAnimation = false;
		currentFadeColors = allPossibleFadeColors[allPossibleFadeColors.Count-1];
		currentFadeInProgress = 0;
		mesh.colors32 = currentFadeColors[currentFadeInProgress];
	}

	public void advanceFadeIn() {
		mesh.colors32 = currentFadeColors[currentFadeInProgress];
		currentFadeInProgress++;
	}

	public void setVisible(bool visible) {
		spline.Visible = visible;
	}

	public void setupVariables() {
		mesh = spline.Mfilter.mesh;
	}
}
