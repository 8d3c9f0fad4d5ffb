/*
 * Immutable pair of x and y coordinates, set once in the constructor and read through properties.
 */
using UnityEngine;

public class PathRecorderData {
	private float xPosition;
	private float yPosition;
	
	public PathRecorderData(float xPosition, float yPosition){
		this.xPosition = xPosition;
		this.yPosition = yPosition;
	}
	
	public float XPosition {
		get {
			return xPosition;
		}
	}
	
	public float YPosition {
		get {
			return yPosition;
		}
	}
}
