/*
 * Runs a rolling chain of ColorCircle rings that start growing delayBetweenCircles apart while
 * cycling through player colors. Start builds the shared color arrays through initialCircle and
 * clones it until numberOfCircles exist. It then backdates every circle's start so rings of all
 * sizes show at once. Update restarts the oldest circle each time another delay has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorCircleMaster : MonoBehaviour 
{
	public ColorCircle initialCircle;
	int nextCircleIndex;
	List<ColorCircle> allColorCircles;

	List<ColorContainer> allPlayerColors;
	int nextPlayerColorIndex;

	float lastCircleResetTime;
	public float delayBetweenCircles = 3.5f;
	public int numberOfCircles = 15;


	public List<Color32[]> allPlayerMeshColors;

	void Start()
	{	
		initialCircle.initializeColorsForAll();
		allPlayerColors = GlobalColors.getPlayerColorsCopy();

		allColorCircles = new List<ColorCircle>();
		allColorCircles.Add(initialCircle);

		for (int i = 1; i < numberOfCircles; i++) 
		{
			GameObject newCircle = GameObject.Instantiate(initialCircle.gameObject) as GameObject;
			newCircle.transform.parent = transform;
			ColorCircle newColorCircle = newCircle.GetComponent<ColorCircle>();
			newColorCircle.initializeVariables();
			allColorCircles.Add(newColorCircle);
		}

		// The first restart fires on the next frame with a start time equal to Time.time here.
		// That is one delay after the newest circle set by startAllCircles.
		lastCircleResetTime = Time.time - delayBetweenCircles;
		
		startAllCircles();
	}

	void Update()
	{
		if (Time.time - lastCircleResetTime > delayBetweenCircles)
		{
			restartNextCircle();
		}
	}

	public void restartNextCircle()
	{
		// Advancing by the fixed delay, instead of setting Time.time, keeps restarts on an exact
		// grid even when frames arrive late.
		lastCircleResetTime += delayBetweenCircles;
		allColorCircles[nextCircleIndex].restart(lastCircleResetTime, allPlayerColors[nextPlayerColorIndex]);
		nextPlayerColorIndex++;
		nextCircleIndex ++;

		// Colors wrap after 12, so allPlayerColors needs at least 12 entries.
		if (nextPlayerColorIndex >= 12) nextPlayerColorIndex = 0;
		if (nextCircleIndex >= numberOfCircles) nextCircleIndex = 0;
	}

	public void startAllCircles()
	{
		float newTime = Time.time;
		// Walking backwards gives the last circle a start one delay ago and circle 0 the earliest.
		// With 15 circles and 3.5 s, circle 0 started 52.5 s ago and is the first to be restarted.
		for (int i = allColorCircles.Count-1; i >= 0; i--) 
		{
			newTime -= delayBetweenCircles;
			allColorCircles[i].restart(newTime, allPlayerColors[nextPlayerColorIndex]);
			nextPlayerColorIndex++;
			if (nextPlayerColorIndex >= 12) nextPlayerColorIndex = 0;
		}
	}
}
