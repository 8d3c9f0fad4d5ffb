/*
 * Steps this object around the world origin, recording each position in a ring buffer and feeding
 * each stored droplet the point a fixed number of steps behind it, so droplets trail evenly around
 * the circle. customStart must run before Instance is read. newGame sizes the circle by droplet
 * count, clears the slots through reset and prewarms the buffer. Later updatePosition calls
 * advance one step each, and followInCircle and removeFromCircle fill and clear slots.
 */
using UnityEngine;

public class InkDroppletCircleLeader : MonoBehaviour {
	
	private Vector3[] positionsPathRecorder;
	private int angleDirection = -1;
	
	public InkDroppletSpawnHandler spawnHandler;
	
	
    private bool recordersFilled;
    private int numberOfEntrysRecorders;
    private int addingIndexRecorders;
    private int incrementsPerCircle;
    private int incrementsPerDropplet;
    private int numberOfDropplets;
    private InkDroppletScript[] followingDropplets;
    
    public int IncrementsPerDropplet {
    	get {
    		return this.incrementsPerDropplet;
    	}
    }

    private float radius;
    private float incrementAngle;

    private static InkDroppletCircleLeader instance;
    public static InkDroppletCircleLeader Instance {
        get {
            return instance;
        }
    }
    
    public void customStart() {
    	instance = this;
    }

    public void newGame(int numberOfDropplets)
    {
    	this.numberOfDropplets = numberOfDropplets;
    	
    	this.radius = 80f;
    	if (numberOfDropplets == 2) {
    		this.radius = 55f;
    	}
    	switch(numberOfDropplets) {
    		case 2:
    			this.radius = 55f;
    			break;
    		case 3:
    			this.radius = 56f;
    			break;
    		case 4:
    			this.radius = 57.5f;
    			break;
    		case 5:
    			this.radius = 58.5f;
    			break;
    		case 6:
    			this.radius = 60.3f;
    			break;
    		case 7:
    			this.radius = 63.6f;
    			break;
    		case 8:
    			this.radius = 65f;
    			break;
    		default:
    			this.radius = 80f;
    			break;
    	}

		// Radius is 55 + 25·n/21, so 7 droplets give about 63.33; Lerp clamps, so 21 or more
		// droplets give 80.
		this.radius = Mathf.Lerp (55f, 80f, ((float)numberOfDropplets/21));
        // Random.Range(0, 2) yields 0 or 1, which this maps to -1 or 1.
        this.angleDirection = (int)((Random.Range(0, 2) - 0.5f) * 2f);
		transform.position = new Vector3(0, this.radius, 0);
		this.incrementAngle = 135f/*be10s*/ * 100 /* cm */ / (this.radius * Mathf.PI);
		this.incrementsPerCircle = (int)(360.0f/(this.incrementAngle * Time.fixedDeltaTime));
		this.incrementsPerDropplet = Mathf.CeilToInt((float)this.incrementsPerCircle / (float)this.numberOfDropplets);
		// Rounding the lap up to a multiple of the droplet count spaces droplets evenly; the step
		// angle is kept, so a lap of steps covers close to, not exactly, 360 degrees.
		this.incrementsPerCircle = this.incrementsPerDropplet * this.numberOfDropplets;
		this.numberOfEntrysRecorders = 2 * this.incrementsPerCircle;
		
		this.positionsPathRecorder = new Vector3[this.numberOfEntrysRecorders];
		this.addingIndexRecorders = 0;
		this.recordersFilled = false;
		
		reset ();

		// Runs exactly numberOfEntrysRecorders steps, so the write index wraps to 0 and
		// recordersFilled is set before play.
		for (int i =  0; i < this.incrementsPerCircle*2; i++) {
		
			updatePosition();
		}
	}

	public void reset()
	{
		// Needs numberOfDropplets set first so the slot count matches; all stored droplets are
		// dropped.
		this.followingDropplets = new InkDroppletScript[this.numberOfDropplets];
	}

	public void updatePosition ()
	{
		
	    Vector3 newPosition =  this.transform.position;

		// Stored before rotating, so each entry is where the leader was at the start of its step.
		this.positionsPathRecorder[this.addingIndexRecorders] = newPosition;

		transform.RotateAround (Vector3.zero, Vector3.forward, this.angleDirection * incrementAngle * Time.fixedDeltaTime);

		this.addingIndexRecorders++;
		if (this.addingIndexRecorders >= this.numberOfEntrysRecorders) {
			this.addingIndexRecorders = 0;
			this.recordersFilled = true;
		}
		
		int tempRecordersIndex = this.addingIndexRecorders;
		for (int i = 0; i < this.followingDropplets.Length; i++) {
			// Droplet i reads (i+1)·incrementsPerDropplet entries back; a negative index wraps
			// once the ring is filled and is clamped to 0 before that.
			tempRecordersIndex -= this.incrementsPerDropplet;
			if (tempRecordersIndex < 0) {
				if (this.recordersFilled) {
					tempRecordersIndex = tempRecordersIndex + this.numberOfEntrysRecorders;
				} else {
					tempRecordersIndex = 0;
				}
			}
			if (this.followingDropplets[i] != null) {
				this.followingDropplets[i].followInCircle(this.positionsPathRecorder[tempRecordersIndex]);
			}
		}
	}

	public void followInCircle(InkDroppletScript dropplet)
	{
		// Fills the first free slot after the last occupied one, else the first free slot from the
		// start; if none is free, the droplet is neither stored nor moved.
		int indexLastDroppletFound = 0;
		// check or dropplet to switch is still in the cicrle or not
		for (int i = 0; i < this.followingDropplets.Length; i++) {
			if (this.followingDropplets[i] != null) {
				indexLastDroppletFound = i;
			}
		}

		//add dropplet to the array
		bool inserted = false;
		for (int i = indexLastDroppletFound+1; i < this.followingDropplets.Length; i++) {
			if (this.followingDropplets[i] == null) {
				this.followingDropplets[i] = dropplet;
				
				inserted = true;
				break;
			}
		}
		if (!inserted) {
			for (int i = 0; i < this.followingDropplets.Length; i++) {
				if (this.followingDropplets[i] == null) {
					this.followingDropplets[i] = dropplet;
					inserted = true;
					break;
				}
			}
		}
		
		int tempRecordersIndex = this.addingIndexRecorders;
		for (int i = 0; i < this.followingDropplets.Length; i++) {
			tempRecordersIndex -= this.incrementsPerDropplet;
			if (tempRecordersIndex < 0) {
				if (this.recordersFilled) {
					tempRecordersIndex = tempRecordersIndex + this.numberOfEntrysRecorders;
				} else {
					tempRecordersIndex = 0;
				}
			}
			if (this.followingDropplets[i] != null && this.followingDropplets[i] == dropplet) {
				this.followingDropplets[i].goToPositionInCircleImmediately(this.positionsPathRecorder[tempRecordersIndex]);
				break;
			}
		}
	}

	public void removeFromCircle (InkDroppletScript dropplet)
	{
		for (int i = 0; i < this.followingDropplets.Length; i++) {
			if (this.followingDropplets[i] == dropplet) {
				this.followingDropplets[i] = null;
				return;
			}
		}
	}
}
