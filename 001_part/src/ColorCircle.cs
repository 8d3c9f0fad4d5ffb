/*
 * Draws one growing, semi-transparent ring whose vertex colors are swapped for each player color.
 * initializeVariables must run first because it caches the spline and its mesh.
 * initializeColorsForAll runs on one instance. It recolors the spline for every player color and
 * stores each resulting mesh color array in the shared list on colorCircleMaster. restart then
 * puts one of those arrays back onto a circle's mesh without rebuilding the spline.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorCircle : MonoBehaviour 
{
	Mesh mesh;
	RageSpline ragespline;

	public int allPlayerMeshColorsStaticListIndex;
	public float growthPerSecond = 0.5f;
	public byte alpha = 30;
	const float initialZoom = 59f;

	State state;
	float growthStartTime;
	public ColorCircleMaster colorCircleMaster;

	void Start()
	{
	}

	void Update()
	{
		if (state == State.growing)
		{
			// Scale grows linearly from initialZoom. With growthPerSecond 0.5 and 10 s since
			// growthStartTime, the scale is 59 + 5 = 64.
			float scale = ((Time.time - growthStartTime) * growthPerSecond) + initialZoom; 
			transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	public void initializeColorsForAll()
	{
		initializeVariables();
		colorCircleMaster.allPlayerMeshColors = new List<Color32[]>();

		List<ColorContainer> colors = GlobalColors.getPlayerColorsCopy();
		for (int i = 0; i < colors.Count; i++)
		{
			Color32 newColor = colors[i].Color;
			newColor.a = alpha;
			ragespline.SetOutlineColor1(newColor);
			ragespline.RefreshMesh(false,false,false);

			colorCircleMaster.allPlayerMeshColors.Add(mesh.colors32);
		}
	}

	public void initializeVariables()
	{
		ragespline = GetComponent<RageSpline>();
		mesh = ragespline.Mfilter.mesh;

		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(initialZoom,initialZoom,1f);
	}
	
	public void restart(float startTime, ColorContainer color)
	{
		transform.localScale = new Vector3(initialZoom,initialZoom,1f);

		// color.ID indexes the list built in initializeColorsForAll, so it has to match that
		// color's position there.
		mesh.colors32 = colorCircleMaster.allPlayerMeshColors[color.ID];
		growthStartTime = startTime;
		state = State.growing;
	}

	enum State
	{
		waiting,
		growing,
	}
}
