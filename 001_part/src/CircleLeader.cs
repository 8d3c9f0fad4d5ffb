/*
 * Moves this object around the world origin in fixed steps, recording each position in a ring
 * buffer so that followers stored in slots trail it at equal spacing along the path. newGame sets
 * a sideways offset and follower count, then calls reset, which sizes the circle from the map
 * bounds, rebuilds the buffer and slots, and prewarms the path. Each updatePosition call advances
 * one step and hands every stored follower its lagged point.
 */
using UnityEngine;

public class CircleLeader : MonoBehaviour {

	// circle
	private Vector3[] positionsPathRecorder;
	private int angleDirection = -1;

	public CircleLeaderType type;
	public CircleCenterPosition circleCenterPosition;
	
    /// <summary>
    /// Added to each recorded point, so followers circle a center shifted by half the map's min or
    /// max x while the leader itself circles the origin.
    /// </summary>
    private Vector3 centerPositionAddage;
    private bool recordersFilled;
    private int numberOfEntrysRecorders;
    private int addingIndexRecorders;
    private int incrementsPerCircle;
    private int incrementsPerFollower;
    private int numberOfFollowers;
    
    public int IncrementsPerDropplet {
    	get {
    		return this.incrementsPerFollower;
    	}
    }
    
    private circleFollower[] followers;

    private float radius;
    private float incrementAngle;

    public enum CircleCenterPosition {
    	Left,
    	Right,
    	Middle
    }
    
    public enum CircleLeaderType {
    	dropplets,
    	avatars
    }

    public void newGame(int numberOfFollowers)
    {
    	if (this.circleCenterPosition == CircleCenterPosition.Left) {
    		this.centerPositionAddage = new Vector3(GlobalData.getCurrentMapBounds().min.x/2.0f, 0, 0);
    	} else if (this.circleCenterPosition == CircleCenterPosition.Right) {
    		this.centerPositionAddage = new Vector3(GlobalData.getCurrentMapBounds().max.x/2.0f, 0, 0);
    	} else {
    		this.centerPositionAddage = new Vector3(0, 0, 0);
    	}

		// Zero becomes one so the per-follower division in reset stays finite.
		if (numberOfFollowers == 0) {
			numberOfFollowers = 1;
		}
		this.numberOfFollowers = numberOfFollowers;
		this.reset(rails.MathHelper.minusOneOrOne());
    }

	public void reset(int angleDirection)
	{
		Bounds currentMapBoundes = GlobalData.getCurrentMapBounds ();
		
		this.radius = currentMapBoundes.max.y/2.0f;
		
        this.angleDirection = angleDirection;
		transform.position = new Vector3(0, this.radius, 0);
		
		if (this.type == CircleLeaderType.dropplets) {
			this.incrementAngle = 135f/*be10s*/ * 100 /* cm */ / (this.radius * Mathf.PI);
		} else {
			this.incrementAngle = 540f/*be10s*/ * 100 /* cm */ / (this.radius * Mathf.PI);
		}

		// Example with radius 50 and fixedDeltaTime 0.02: 13500/(50π) ≈ 85.94 degrees per second
		// gives (int)(360/1.719) = 209 steps per lap. Four followers get ceil(209/4) = 53 steps
		// each, the lap becomes 212, and the angle is recomputed to 360/(0.02·212) ≈ 84.91 so that
		// 212 steps close the circle exactly.
		this.incrementsPerCircle = (int)(360.0f/(this.incrementAngle * Time.fixedDeltaTime));
		this.incrementsPerFollower = Mathf.CeilToInt((float)this.incrementsPerCircle / (float)this.numberOfFollowers);
		
		this.incrementsPerCircle = this.incrementsPerFollower * this.numberOfFollowers;
		// Two laps of history, while the farthest follower looks back only one lap.
		this.numberOfEntrysRecorders = 2 * this.incrementsPerCircle;
		this.incrementAngle = 360.0f/(Time.fixedDeltaTime * this.incrementsPerCircle);

		this.positionsPathRecorder = new Vector3[this.numberOfEntrysRecorders];
		this.addingIndexRecorders = 0;
		this.recordersFilled = false;

		this.followers = new circleFollower[this.numberOfFollowers];
		
		// Prewarms 2.5 to 3.5 laps so the buffer has wrapped and the start angle varies.
		for (int i =  (int)(incrementsPerCircle*UnityEngine.Random.Range(2.5f, 3.5f)); i > 0; i--) {
		
			updatePosition();
		}
	}

	public void updatePosition ()
	{
	    Vector3 newPosition =  this.transform.position;

		this.positionsPathRecorder[this.addingIndexRecorders] = newPosition + centerPositionAddage;
		transform.RotateAround (Vector3.zero, Vector3.forward, this.angleDirection * incrementAngle * Time.fixedDeltaTime);
		
		this.addingIndexRecorders++;
		if (this.addingIndexRecorders >= this.numberOfEntrysRecorders) {
			this.addingIndexRecorders = 0;
			this.recordersFilled = true;
		}
		
		// Follower i reads (i+1)·incrementsPerFollower entries behind the write index, wrapping
		// around the ring once it is filled and clamping to entry 0 before that.
		int tempRecordersIndex = this.addingIndexRecorders;
		for (int i = 0; i < this.followers.Length; i++) {
			tempRecordersIndex -= this.incrementsPerFollower;
			if (tempRecordersIndex < 0) {
				if (this.recordersFilled) {
					tempRecordersIndex = tempRecordersIndex + this.numberOfEntrysRecorders;
				} else {
					tempRecordersIndex = 0;
				}
			}
			if (this.followers[i] != null) {
				this.followers[i].followInCircle(this.positionsPathRecorder[tempRecordersIndex]);
			}
		}
	}

	public void followInCircle(circleFollower follower)
	{
		// Empty slots are filled from just after the last occupied one, then from the start, so an
		// all-empty array starts at slot 1. With no free slot the follower is not stored, yet
		// startToFollowInCircle still runs.
		int indexLastFollowerFound = 0;
		// check or follower to switch is still in the cicrle or not
		for (int i = 0; i < this.followers.Length; i++) {
			if (this.followers[i] != null) {
				indexLastFollowerFound = i;
			}
		}

		//add follower to the array
		bool inserted = false;
		for (int i = indexLastFollowerFound+1; i < this.followers.Length; i++) {
			if (this.followers[i] == null) {
				this.followers[i] = follower;
				
				inserted = true;
				break;
			}
		}
		if (!inserted) {
			for (int i = 0; i < this.followers.Length; i++) {
				if (this.followers[i] == null) {
					this.followers[i] = follower;
					inserted = true;
					break;
				}
			}
		}
		
		int tempRecordersIndex = this.addingIndexRecorders;
		for (int i = 0; i < this.followers.Length; i++) {
			tempRecordersIndex -= this.incrementsPerFollower;
			if (tempRecordersIndex < 0) {
				if (this.recordersFilled) {
					tempRecordersIndex = tempRecordersIndex + this.numberOfEntrysRecorders;
				} else {
					tempRecordersIndex = 0;
				}
			}
			if (this.followers[i] != null && this.followers[i] == follower) {
				if (this.type == CircleLeaderType.dropplets) {
					this.followers[i].goToPositionInCircleImmediately(this.positionsPathRecorder[tempRecordersIndex]);
				} else {
					// Avatars are placed at the center offset instead of on the path.
					this.followers[i].goToPositionInCircleImmediately(this.centerPositionAddage);
				}
				break;
			}
		}

		follower.startToFollowInCircle(this);
	}

	public void removeFromCircle (circleFollower dropplet)
	{
		for (int i = 0; i < this.followers.Length; i++) {
			if (this.followers[i] == dropplet) {
				this.followers[i] = null;
				return;
			}
		}
	}
}
