/*
 * Moves this object between two fixed local positions over a quarter second, using a four-state
 * machine that Update advances each frame. moveToBottom and moveToRight start a move from a
 * resting end or reverse one in progress. They do nothing when the target end is already reached
 * or already being approached.
 */
using UnityEngine;

public class MenuBackgroundRailGraphic : MonoBehaviour {

	private const float moveBetweenBottomAndRightDuration = 0.25f;
	/// <summary>
	/// Time.time at the start of the current move; on a reversal it is shifted back so the reversed
	/// move continues from the same point.
	/// </summary>
	private float moveBetweenBottomAndRightStartTime;
	
	private Vector3 bottomLocalPosition = new Vector3 (0f, -5150f, 50f);
	private Vector3 rightLocalPosition = new Vector3(4300f, -1700f, 50f);
	
	private enum MovementState {movingFromRightToBottom, movingFromBottomToRight,  rightReached, bottomReached}
	/// <summary>
	/// Starts at rest on the right; nothing moves until moveToBottom is called.
	/// </summary>
	private MovementState state = MovementState.rightReached;
	
	void Start ()
	{
	}
	
	void Update ()
	{
		if (state == MovementState.movingFromBottomToRight)
		{
			// Once the elapsed time exceeds the duration, the position snaps exactly to the end
			// point and the state becomes resting.
			if(Time.time - moveBetweenBottomAndRightStartTime > moveBetweenBottomAndRightDuration)
			{
			     state = MovementState.rightReached;
				this.transform.localPosition = rightLocalPosition;
				Debug.Log ("rightReached");
			}
			else
			{
				//interpolate position a fraction between the two points
				float fraction = (Time.time - moveBetweenBottomAndRightStartTime) / moveBetweenBottomAndRightDuration;
				// Slerp treats the two positions as vectors from the local origin, so the path is
				// an arc rather than a straight line.
				this.transform.localPosition = Vector3.Slerp(bottomLocalPosition, rightLocalPosition, fraction);
				Debug.Log ("goingRight");
			}
		}
		else if (state == MovementState.movingFromRightToBottom)
		{
			if(Time.time - moveBetweenBottomAndRightStartTime > moveBetweenBottomAndRightDuration)
			{
				state = MovementState.bottomReached;
				// Snaps to the bottom end and stops, ending this branch until moveToRight starts a
				// new move.
				this.transform.localPosition = bottomLocalPosition;
			}
			else
			{
				//interpolate position a fraction between the two points
				float fraction = (Time.time - moveBetweenBottomAndRightStartTime) / moveBetweenBottomAndRightDuration;
				// Same arc as the move to the right, traversed in reverse.
				this.transform.localPosition = Vector3.Slerp(rightLocalPosition, bottomLocalPosition, fraction);
			}
		}
	}

	public void moveToBottom()
	{
		// From rest on the right, the move down starts fresh from now.
		if (state == MovementState.rightReached)
		{
			state = MovementState.movingFromRightToBottom;
			moveBetweenBottomAndRightStartTime = Time.time;
		}
		else if (state == MovementState.movingFromBottomToRight)
		{
			state = MovementState.movingFromRightToBottom;
			// Elapsed time e becomes duration minus e on the new leg, which keeps the position
			// because Slerp is symmetric. Example: 0.1 s into moving right, the start is set 0.15
			// s back, so the move down begins at fraction 0.6.
			moveBetweenBottomAndRightStartTime = Time.time - (moveBetweenBottomAndRightDuration - (Time.time - moveBetweenBottomAndRightStartTime));
		}
	}

	public void moveToRight()
	{
		if (state == MovementState.bottomReached)
		{
			state = MovementState.movingFromBottomToRight;
			moveBetweenBottomAndRightStartTime = Time.time;
		}
		else if (state == MovementState.movingFromRightToBottom)
		{
			state = MovementState.movingFromBottomToRight;
			// Mirrors the reversal in moveToBottom for the opposite direction.
			moveBetweenBottomAndRightStartTime = Time.time - (moveBetweenBottomAndRightDuration - (Time.time - moveBetweenBottomAndRightStartTime));
		}
	}
}
