/*
 * Runs one pooled ink droplet in a Unity arena game: how it looks, which avatar or team owns it,
 * how it moves, and when it leaves play. setupInkDroppletGameMode sets static mode flags that
 * every droplet shares, and resetObject and the initialize methods read those flags to restore a
 * droplet to its starting state. FixedUpdateCustom advances a cross-fade between two colour
 * spheres: changeColorSlowly starts it, growNextColor overgrows and then shrinks the new sphere,
 * and switchToNewColorSphere swaps the two. The same method also runs trails-mode follower motion
 * and holds speed near a set value. Collision and trigger callbacks move ownership through
 * setOwner and followNewAvatar, which report to the game controller and to player bodies. The
 * isFriendly overloads decide whether the droplet harms an avatar or a wall.
 */
using UnityEngine;

[SelectionBase]
public class InkDroppletScript : ObjectTopLevelScript
{
	//constants for game behaviour
	private const float growingSpeed = 0.052f;
	/// <summary>
	/// growNextColor adds this to the growing sphere's local scale on each step. Its z is 0, so
	/// only x and y change.
	/// </summary>
	private static readonly Vector3 growingSpeedVector = new Vector3(growingSpeed, growingSpeed, 0.0f);
	private const float shrinkingSpeed = 0.035f;
	/// <summary>
	/// growNextColor subtracts this on each step of the shrinking phase, after the overshoot.
	/// </summary>
	private static readonly Vector3 shrinkingSpeedVector = new Vector3(shrinkingSpeed, shrinkingSpeed, 0.0f);
	/// <summary>
	/// The growing sphere overshoots to 1.5 times its standard scale before it shrinks back. The
	/// droplet's own transform is also set to this scale in x and y on initialization.
	/// </summary>
	private const float overgrowFactor = 1.5f;
	/// <summary>
	/// Outside trails mode this is the target speed. Faster droplets decay toward it, and slower
	/// droplets are pushed back up to it by the collision callbacks.
	/// </summary>
	public const float maxSpeedNormal = 75f;
	/// <summary>
	/// This flag and the ones below are static, so every droplet shares them, and only
	/// setupInkDroppletGameMode writes them. resetObject reads them when it sets up colliders, so
	/// the mode setup has to run before droplets are reset.
	/// </summary>
	private static bool canBeBlastetOutOfExistanceByAvatarBlast = false;
	/// <summary>
	/// The fraction of the excess over maxSpeedNormal that is kept on each step. For example, a
	/// speed of 95 has an excess of 20, so it becomes 75 + 20 × 0.9785 = 94.57.
	/// </summary>
	private const float slowDownSpeed = 0.9785f;
	private const float constantSlowDownspeed = 4f;
	private static bool friendlyToAllIfNotEvil = false;
	private static bool TrailsMode = false;
	private static bool onlyTeamColorsAndOwners = false;
	private static bool goalMode = false;
	private static bool rainMode = false;
	/// <summary>
	/// After a droplet reaches its trail position, it counts this many steps before
	/// nextFollowerMayGrowHostile returns true. predecessorDisapperead adds twice this value plus
	/// 2, which is 10 steps.
	/// </summary>
	private const int stepsUntilNextFollowerMayGrowHostile = 4;
	/// <summary>
	/// Caps the follow speed while a droplet is still travelling to its trail slot.
	/// </summary>
	private const float maximumFollowingSpeedBevoreReachingFinalPosition = 495f;
	/// <summary>
	/// A shotSharp droplet is deactivated once its x or y goes beyond ±10000.
	/// </summary>
	private const float distanceFromCenterUntilDisableSelf = 10000f;
	/// <summary>
	/// These are layer numbers written to generalCollider's GameObject. resetObject sets 23, the
	/// first colour overshoot sets 11, and shoot sets 13.
	/// </summary>
	private const int inkDroppletLayer = 11;
	private const int inkDroppletShotSharpLayer = 13;
	private const int NoCollisionsAtAllLayer = 23;
	private const int Team1Layer = 20;
	private const int Team2Layer = 22;
	

	//visual components
	public GameObject inkDroppletSphere;
	/// <summary>
	/// The team colliders are active only in goal or rain mode. They are triggers in goal mode and
	/// solid in rain mode.
	/// </summary>
	public SphereCollider generalCollider;
	public SphereCollider team1Collider;
	public SphereCollider team2Collider;
	/// <summary>
	/// Disabled by explode so an exploding droplet touches nothing. resetObject turns it back on.
	/// </summary>
	public GameObject allColliders;
	/// <summary>
	/// notActivated means no owner yet. neutral means owned but harmless. hostile means it can
	/// kill, subject to isFriendly. exploding means it is running out its explosion steps.
	/// </summary>
	public InkState inkState;
	/// <summary>
	/// resetObject restores this transform scale, and it is the start point of the explosion scale
	/// lerp.
	/// </summary>
	private static Vector3 normalScale = new Vector3(1.5f, 1.5f, 1f);
	/// <summary>
	/// Captured once in initializeObjectFirstTime as (1.5, 1.5, 1).
	/// </summary>
	private static Vector3 standardLocalScale;
	/// <summary>
	/// The explosion lasts this many fixed steps. On step 43 the droplet deactivates itself.
	/// </summary>
	public const int timeStepsForExplosion = 42;
	private static Vector3 maximumExplosionScale = new Vector3(3.5f, 3.5f, 3.5f);
	
	
	//owner
	private PlayerAvatarScript owner;
	/// <summary>
	/// Set through setGameController. setOwner and deactivateObject call it without a null check.
	/// </summary>
	private UniversalGameController gameController;
	private PrefabManager<InkDroppletScript> prefabManager;
	
	//color management
	private ColorContainer neutralColor = GlobalColors.White;
	/// <summary>
	/// growing and shrinking mean secondColorSphere is the animating sphere. NoChangeNeeded means
	/// currentColorSphere alone shows the colour.
	/// </summary>
	public ColorChangeState colorChangeState = ColorChangeState.NoChangeNeeded;
	/// <summary>
	/// The z of this transform sets draw depth. Each ownership or shot event moves it to a layer
	/// taken from GlobalOpticalLayers.
	/// </summary>
	public Transform graphicsParent;
	/// <summary>
	/// The two sphere fields swap roles. currentColorSphere shows the settled colour, and
	/// secondColorSphere grows over it during a change.
	/// </summary>
	public InkDroppletSphereScript secondColorSphere;
	public InkDroppletSphereScript currentColorSphere;
	/// <summary>
	/// These are static and captured from the first droplet initialized, so all droplets share one
	/// standard sphere scale and position.
	/// </summary>
	private static Vector3 standardColorSphereLocalScale;
	private static Vector3 standardColorSphereLocalPosition;
	
	//movement management
	public FollowerState followingState;
	/// <summary>
	/// The body that fired this droplet. It is used to send the shot on to the shooter's killer if
	/// the shooter dies.
	/// </summary>
	private PlayerBody shotBy;
	/// <summary>
	/// Counts up to stepsUntilNextFollowerMayGrowHostile after the droplet settles into a trail
	/// slot.
	/// </summary>
	private int stepsSinceGrowingHostile = 0;
	/// <summary>
	/// A delay that each followToPosition call decrements. canBeShot needs it to be zero.
	/// </summary>
	private int additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor = 0;
	
	//GameMode specific stuff
		//trails specific stuff
	public GameObject WallColliderForTrailsMode;
	
		//goal specific stuff
	private TeamInGame teamOwner;
	
		//rain specific stuff;
	private bool leftCenterInRainMode = false;
	/// <summary>
	/// Counts explosion steps. FixedUpdateCustom uses it for the scale lerp and the deactivation
	/// cut-off.
	/// </summary>
	private int timeStepsForExplosionPassed = 0;

	//achievement logging
	private int numberOfPlayersDestroyedThisShot = 0;
	/// <summary>
	/// Set by prepareShot and shoot, and cleared when the droplet follows a new avatar, settles, or
	/// is orphaned. PlayerDestroyed counts kills only while it is set.
	/// </summary>
	private bool shotInProgress = false;

	//flash responsibilities
	private bool changedColorAtLeastOnce = false;
	
	public FollowerState FollowingState
	{
		get
		{
			return followingState;
		}
	}

	/// <summary>
	/// Exposed so setPredecessor-style logic elsewhere can copy the remaining delay from one
	/// follower to the next.
	/// </summary>
	public int AdditionalStepsAwayFromTargetDueToDisappearanceOfPredecessor
	{
		get
		{
			return additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor;
		}
	}
	
	public int TimeStepsForExplosionPassed
	{
		get
		{
			return timeStepsForExplosionPassed;
		}
	}
		
	public enum InkState
	{
		hostile,
		neutral,
		notActivated,
		exploding
	}
	
	//colorState management
	public enum ColorChangeState
	{
		/// <summary>
		/// Cycles growing → shrinking → NoChangeNeeded; changeColorSlowly restarts it at growing.
		/// </summary>
		growing,
		shrinking,
		NoChangeNeeded
	}

	//movement states
	public enum FollowerState
	{
		/// <summary>
		/// Only the trails-mode code changes these states. Outside trails mode a droplet stays in
		/// standStill after reset, apart from the revenge path.
		/// </summary>
		movingToTrailPosition,
		inTrailPosition,
		orphaned,
		shotSharp,
		standStill
	}
	
	/// <summary>
	/// Any state other than notActivated counts as activated, including exploding.
	/// </summary>
	public bool HasBeenActivated()
	{
		return inkState != InkState.notActivated;
	}

	/// <summary>
	/// Sets every static mode flag from GlobalData.GameMode. A game mode not listed here leaves the
	/// flags as the previous call set them. The blast-removal flag is false in every branch.
	/// </summary>
	public static void setupInkDroppletGameMode()
	{
		if(GlobalData.GameMode ==  GameMode.Tutorial)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = false;
			onlyTeamColorsAndOwners = false;
			goalMode = false;
			rainMode = false;
		}
		else if(GlobalData.GameMode == GameMode.ArenaPractice)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = true;
			TrailsMode = false;
			onlyTeamColorsAndOwners = false;
			goalMode = false;
			rainMode = false;
		}
		else if(GlobalData.GameMode == GameMode.TrailsPlay)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = true;
			onlyTeamColorsAndOwners = false;
			goalMode = false;
			rainMode = false;
		}
		else if(GlobalData.GameMode == GameMode.TrailsPractice)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = true;
			TrailsMode = true;
			onlyTeamColorsAndOwners = false;
			goalMode = false;
			rainMode = false;
		}
		else if(GlobalData.GameMode == GameMode.RainPlay)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = false;
			onlyTeamColorsAndOwners = true;
			goalMode = false;
			rainMode = true;
		}
		else if(GlobalData.GameMode == GameMode.RainPractice)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = false;
			onlyTeamColorsAndOwners = true;
			goalMode = false;
			rainMode = true;
		}
		else if(GlobalData.GameMode == GameMode.GoalPlay)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = false;
			onlyTeamColorsAndOwners = true;
			goalMode = true;
			rainMode = false;
		}
		else if(GlobalData.GameMode == GameMode.GoalPractice)
		{
			canBeBlastetOutOfExistanceByAvatarBlast = false;
			friendlyToAllIfNotEvil = false;
			TrailsMode = false;
			onlyTeamColorsAndOwners = true;
			goalMode = true;
			rainMode = false;
		}
		
	}
	
	

	

	/// <summary>
	/// Returns a pooled droplet to an unowned, white, non-colliding state. It then starts a white
	/// grow-in whose first overshoot switches collisions back on.
	/// </summary>
	public override void resetObject ()
	{
		inkState = InkState.notActivated;
		followingState = FollowerState.standStill;

		colorChangeState = ColorChangeState.NoChangeNeeded;
		changedColorAtLeastOnce = false;

		numberOfPlayersDestroyedThisShot = 0;
		shotInProgress = false;

		//turn off collisions
		generalCollider.gameObject.layer = NoCollisionsAtAllLayer;
		
		//turn colliders back on
		allColliders.SetActive(true);
		
		//clear owner
		owner = null;
		// Team ownership drives colour changes and isFriendly for walls in goal and rain modes, so
		// it has to be cleared together with owner.
		teamOwner = null;
		
		//stop movement
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		
		//colorState management
		setColor(neutralColor);
		// This is overwritten below by normalScale, which has the same value.
		transform.localScale = standardLocalScale;
		
		
		//movement management
		additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor = 0;
		
		//GameMode specific stuff
		leftCenterInRainMode = false;
		timeStepsForExplosionPassed = 0;

		//animation states
		transform.localScale = normalScale;///we need to restuße this belieive it or not
		// Shrinks the current sphere so the grow-in starts from nearly nothing. colorChangeState
		// was just cleared, so changeColorSlowly does not swap spheres and grows the second sphere
		// in white.
		currentColorSphere.transform.localScale = new Vector3(growingSpeed, growingSpeed, currentColorSphere.transform.localScale.z);
		changeColorSlowly(neutralColor);
		
		// In trails mode the main collider is a trigger, so droplets pass through avatars and are
		// collected by OnTriggerEnter. The separate wall collider still lets them hit walls.
		if(TrailsMode)
		{
			generalCollider.isTrigger = true;
			WallColliderForTrailsMode.SetActive(true);
		}
		else
		{
			generalCollider.isTrigger = false;
			WallColliderForTrailsMode.SetActive(false);
		}
		
		if(goalMode || rainMode)
		{
			team1Collider.gameObject.SetActive(true);
			team2Collider.gameObject.SetActive(true);
		}
		else
		{
			team1Collider.gameObject.SetActive(false);
			team2Collider.gameObject.SetActive(false);
		}
		
		// In goal mode the team colliders only detect overlap. In rain mode they collide
		// physically.
		if(goalMode)
		{
			team1Collider.isTrigger = true;
			team2Collider.isTrigger = true;
		}
		else if(rainMode)
		{
			team1Collider.isTrigger = false;
			team2Collider.isTrigger = false;
		}


		// Moves the graphics back to an inactivated depth layer. The call to changeColorSlowly
		// above may have left them elsewhere.
		RestoreOpticalDepthToNormal();
		currentColorSphere.reset();
		secondColorSphere.reset();
	}

	/// <summary>
	/// Keeps the graphics at the droplet's x and y and sets only z to the next inactivated layer,
	/// so droplets do not fight over the same depth.
	/// </summary>
	private void RestoreOpticalDepthToNormal()
	{
		float droppletColoredLayer = GlobalOpticalLayers.getNextDroppletInactivatedLayer();
		graphicsParent.position = new Vector3(transform.position.x, transform.position.y, droppletColoredLayer);
		 
	}
	
	
	#region "color management"
	/// <summary>
	/// Applies a colour at once with no animation. The current sphere goes back to standard
	/// placement and the second sphere is hidden.
	/// </summary>
	public void setColor(ColorContainer newColor)
	{
		currentColorSphere.changeColorAndDisableFlash(newColor);
		
		currentColorSphere.transform.localPosition = standardColorSphereLocalPosition;
		currentColorSphere.transform.localScale = standardColorSphereLocalScale;
		
		secondColorSphere.setVisible(false);
		currentColorSphere.setVisible(true);
	}
	
	/// <summary>
	/// Starts an animated colour change. The second sphere takes the new colour and grows over the
	/// current one, and growNextColor continues the animation on each step. It can also make the
	/// droplet hostile.
	/// </summary>
	private void changeColorSlowly(ColorContainer newColor)
	{
		if(newColor == null)
		{
			Debug.Log("color is null");
		}
		AudioManager.Instance.DroppletStartsColorChange(this, newColor);
		
		//check if we need to switch what the current and the new spheres are
		if(colorChangeState != ColorChangeState.NoChangeNeeded)
		{
			//switch spheres
			InkDroppletSphereScript temp = secondColorSphere;
			// If a change is already running, the half-grown sphere becomes current and the old
			// current one is reused as the next growing sphere. This way the newest colour always
			// grows on top.
			secondColorSphere = currentColorSphere;
			currentColorSphere = temp;
			// resetObject calls this before any change has run. This check keeps that first call
			// from snapping the tiny current sphere back to standard scale.
			if(changedColorAtLeastOnce)
			{
				currentColorSphere.transform.localScale = standardColorSphereLocalScale;
			}
		}


		// Any colour except white can make the droplet hostile. In trails mode only a seated
		// follower turns hostile. Elsewhere only an already neutral or hostile droplet does, so a
		// notActivated droplet stays harmless.
		if(!newColor.Equals(GlobalColors.White))
		{
			if(TrailsMode)
			{
				if(followingState == FollowerState.inTrailPosition)
				{
					inkState = InkState.hostile;
				}
			}
			else
			{
				if(inkState == InkState.neutral || inkState == InkState.hostile)
				{
					inkState = InkState.hostile;
				}
			}
		}


		//set state of animation
		colorChangeState = ColorChangeState.growing;
		InkDroppletSphereScript newSphere = secondColorSphere;
		if(newSphere == null)
		{
			Debug.Log("next sphere is null");
		}
		newSphere.changeColorAndDisableFlash(newColor);



		// The new sphere starts at a scale of growingSpeed in x and y. With a standard x scale of
		// 1 it takes 28 steps to pass 1.5, then about 15 steps of shrinking to get back to 1.
		newSphere.transform.localScale = new Vector3(growingSpeed, growingSpeed, newSphere.transform.localScale.z);
		newSphere.setVisible(true);

		//make both spheres in their respective correct positions
		Vector3 newSpherePosition = new Vector3(standardColorSphereLocalPosition.x, standardColorSphereLocalPosition.y, standardColorSphereLocalPosition.z - 1f); 
		// The new sphere sits 1 unit lower in local z than the old one, so the two draw at
		// separate depths while they overlap.
		Vector3 oldSpherePosition = standardColorSphereLocalPosition;
		currentColorSphere.transform.localPosition = oldSpherePosition;
		secondColorSphere.transform.localPosition = newSpherePosition;

		changedColorAtLeastOnce = true;
	}
	
	/// <summary>
	/// Moves one step through the colour animation. On the first overshoot it caps the scale,
	/// enables normal droplet collisions and re-applies the hostility rule. When shrinking brings x
	/// back to standard it finishes with switchToNewColorSphere.
	/// </summary>
	private void growNextColor()
	{
		if(colorChangeState == ColorChangeState.growing)
		{
			secondColorSphere.transform.localScale = secondColorSphere.transform.localScale + growingSpeedVector;
			if(secondColorSphere.transform.localScale.x > standardColorSphereLocalScale.x * overgrowFactor)
			{
				secondColorSphere.transform.localScale = new Vector3(standardColorSphereLocalScale.x * overgrowFactor, standardColorSphereLocalScale.y * overgrowFactor, standardColorSphereLocalScale.z);
				colorChangeState = ColorChangeState.shrinking;
				
				//at the beginning of the day it is now possible to have a "hard" collision with this inkdroppelet, therefore if it is not immediatly told otherwise, it should more able to crash
				if(generalCollider.gameObject.layer != inkDroppletLayer)
				{
					// Until this first overshoot the droplet stays on the no-collision layer that
					// resetObject set. A layer assigned later, such as the shot layer, is replaced
					// here only if a colour change overshoots after it.
					generalCollider.gameObject.layer = inkDroppletLayer;
				}
				
				if(TrailsMode)
				{
					if(followingState == FollowerState.inTrailPosition)
					{
						inkState = InkState.hostile;
					}
				}
				else
				{
					if(inkState == InkState.neutral || inkState == InkState.hostile)
					{
						inkState = InkState.hostile;
					}
				}
			}
		}
		else if(colorChangeState == ColorChangeState.shrinking)
		{
			secondColorSphere.transform.localScale = secondColorSphere.transform.localScale - shrinkingSpeedVector;
			// Only x is compared. y changes by the same amount each step, so it reaches standard
			// together with x.
			if(secondColorSphere.transform.localScale.x <= standardColorSphereLocalScale.x)
			{
				switchToNewColorSphere();
			}
		}
	}

	/// <summary>
	/// Settles the grown sphere at standard scale and position, makes it current, and hides the old
	/// one. explode also calls this to cut a running change short.
	/// </summary>
	private void switchToNewColorSphere()
	{
		secondColorSphere.transform.localScale = standardColorSphereLocalScale;
		secondColorSphere.transform.localPosition = standardColorSphereLocalPosition;
		InkDroppletSphereScript temp = secondColorSphere;
		secondColorSphere = currentColorSphere;
		currentColorSphere = temp;
		secondColorSphere.setVisible(false);
		colorChangeState = ColorChangeState.NoChangeNeeded;
		// Reports the colour that is now showing, taken from the sphere that just became current.
		AudioManager.Instance.DroppletIsDoneWithColorChange(this, currentColorSphere.color);
	}
	#endregion "color management"
	
	/// <summary>
	/// Each fixed step this advances the explosion or the animating sphere, runs the trails-mode
	/// follower rules, and then either advances the colour animation and caps speed, or slows an
	/// exploding droplet.
	/// </summary>
	public override void FixedUpdateCustom ()//updates all at fixed speed
	{
		#region "updating sphere color"
		if(inkState == InkState.exploding)
		{
			timeStepsForExplosionPassed++;
			// The count rises before the check, so steps 1 to 42 animate and step 43 deactivates.
			if(timeStepsForExplosionPassed > timeStepsForExplosion)
			{
				deactivateObject();
			}
			else
			{
				currentColorSphere.advanceExplosion();
				// Example: at step 21 the fraction is 0.5, so the scale is halfway from (1.5, 1.5,
				// 1) to 3.5 in each axis, which is (2.5, 2.5, 2.25).
				transform.localScale = Vector3.Lerp(normalScale, maximumExplosionScale, (timeStepsForExplosionPassed/(float)timeStepsForExplosion));
			}
		}
		else if(colorChangeState != ColorChangeState.NoChangeNeeded)
		{
			// During a change the animating sphere gets the per-step update. Otherwise the settled
			// one does.
			secondColorSphere.FixedUpdateCustom();
		}
		else
		{
			currentColorSphere.FixedUpdateCustom();
		}
		#endregion "updating sphere color"

		#region "behaviour specific to maker mode and regular behaviour"
		if(TrailsMode)
		{
			if(followingState == FollowerState.orphaned)
			{
				// An orphaned droplet coasts and keeps 98.5% of its velocity on each step.
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * 0.985f;
			}
			else if(followingState == FollowerState.shotSharp)
			{
				// Above 450 the shot decays by 1.5% per step. At or below 450 it is set to exactly
				// 450, so a shot never travels slower than 450 while it stays shotSharp.
				if(GetComponent<Rigidbody>().velocity.magnitude > 450f)
				{
					GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity * 0.985f;
				}
				else
				{
					GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * 450f;
				}
				
				if(transform.position.x > distanceFromCenterUntilDisableSelf || transform.position.x < -distanceFromCenterUntilDisableSelf || transform.position.y > distanceFromCenterUntilDisableSelf || transform.position.y < -distanceFromCenterUntilDisableSelf)
				{
					deactivateObject();
				}
				
				// If the shooter's owner has died and has a killer, the shot turns to follow that
				// killer when the killer is alive and not evil, and is orphaned otherwise. Both
				// outcomes leave shotSharp, so this runs at most once per shot.
				if(followingState == FollowerState.shotSharp && shotBy != null && shotBy.owner.IsDead && shotBy.owner.Killer != null)
				{
					PlayerAvatarScript revengingAvatar = shotBy.owner.Killer;
					if(revengingAvatar.IsDead == false && revengingAvatar.isEvil == false)
					{
						// followNewAvatar is told not to update follower lists here, because this
						// shot is not in a list to remove from. The next line adds it to the
						// killer's list directly.
						followNewAvatar(revengingAvatar, true, false, false, true, false, null);
						revengingAvatar.playerBody.addFollower(this, false);
					}
					else
					{
						becomeOrphan(revengingAvatar.isEvil);
					}
				}
			}
			else if(followingState == FollowerState.inTrailPosition)
			{
				// Counts up to the threshold and then stops, so nextFollowerMayGrowHostile stays
				// true while the droplet is seated.
				if(stepsSinceGrowingHostile < stepsUntilNextFollowerMayGrowHostile)
				{
					stepsSinceGrowingHostile++;
				}
			}
			
			// In trails practice a droplet whose owner has died is orphaned and keeps its colour,
			// because becomeOrphan(true) skips the fade to white.
			if(GlobalData.GameMode == GameMode.TrailsPractice)
			{
				if(followingState != FollowerState.orphaned)
				{
					if(owner != null)
					{
						if(owner.isDead)
						{
							becomeOrphan(true);
						}
					}
				}
			}
		}
		#endregion "behaviour specific to maker mode and regular behaviour"
		
		
		#region "behaviour regardless of GameMode (normalisation of speed and arrangement of color spheres)"
		// Exploding droplets skip the colour animation and the speed cap, and only decay.
		if(inkState != InkState.exploding)
		{
			growNextColor();

			if(!TrailsMode)
			{
				float ownMagnitude = GetComponent<Rigidbody>().velocity.magnitude;
				float speedDifference = ownMagnitude - maxSpeedNormal;
				
				//prevention for infinitly small corrections
				if(speedDifference > 0.01f)
				{				
					// The excess over 75 shrinks geometrically. Corrections stop once the excess
					// is 0.01 or less.
					ownMagnitude = maxSpeedNormal + (speedDifference * slowDownSpeed);
					
					GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * ownMagnitude;
				}
			}
		}
		else
		{
			// An exploding droplet keeps 96% of its velocity on each step.
			GetComponent<Rigidbody>().velocity *= 0.96f;
		}	
		#endregion "behaviour regardless of GameMode (normalisation of speed and arrangement of color spheres)"
	}

	public override void UpdateCustom ()//updates once per frame
	{
	}
	
	/// <summary>
	/// Keeps speed up after impacts outside trails mode, orphans a shot that hits a wall in trails
	/// mode, plays the wall sound, and lets a touching player claim the droplet.
	/// </summary>
	public void OnCollisionEnter(Collision collision)
	{
		if(!TrailsMode)
		{
			//these collisions can accumulated of impulse changes, than we reach a moment of no control, therefore I presently limit backwards movements after a crash
			if(GetComponent<Rigidbody>().velocity.magnitude < (maxSpeedNormal - 0.01f))
			{
				// Only too-slow speeds are raised here. Too-fast speeds are brought down gradually
				// in FixedUpdateCustom.
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxSpeedNormal;
			}
		}
		else
		{
			if(followingState == FollowerState.shotSharp)
			{
				if(collision.transform.CompareTag("Wall"))
				{
					// A shot that hits a wall loses its owner and fades to white.
					becomeOrphan(false);
				}
			}
		}


		if(collision.transform.CompareTag("Wall"))
		{
			AudioManager.Instance.DroppletHitWall(this);
		}
		
		if(collision.transform.CompareTag("Player"))
		{	
			PlayerBody otherBody = collision.gameObject.GetComponent<PlayerBody>();
			PlayerAvatarScript otherPlayer = otherBody.getOwner();
			
			if(onlyTeamColorsAndOwners)
			{
				// In team modes, touching recolours the droplet when it has no team or the toucher
				// is on another team. A teammate's touch changes nothing.
				if (teamOwner == null || !teamOwner.sameTeam(otherPlayer.Player.Team))
				{
					setOwner(otherPlayer, false, true);
					changeColorSlowly(otherPlayer.Player.Team.TeamColor);
				}
			}
			else if(inkState == InkState.notActivated)
			{
				// In other modes, touching claims only a droplet that was never activated. Later
				// ownership changes need blasts or deaths.
				setOwner(otherPlayer, false, true);
				changeColorSlowly(otherPlayer.PlayerColor);
			}
		}
	}
	
	/// <summary>
	/// In rain mode, the first time a droplet leaves a player while it has any vertical velocity,
	/// another droplet is spawned from the centre column. leftCenterInRainMode limits this to once
	/// per reset.
	/// </summary>
	private void OnCollisionExit(Collision collision)
	{
		if(!TrailsMode)
		{
			//these collisions can accumulated of impulse changes, than we reach a moment of no control, therefore I presently limit backwards movements after a crash
			if(GetComponent<Rigidbody>().velocity.magnitude < (maxSpeedNormal - 0.01f))
			{
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxSpeedNormal;
			}
		}
		
		if(collision.transform.CompareTag("Player"))
		{
			if(rainMode)
			{
				if(!leftCenterInRainMode)
				{
					if(GetComponent<Rigidbody>().velocity.y != 0)
					{
						leftCenterInRainMode = true;
						InkDroppletSpawnHandler.Instance.spawnInkDroppletFromCenterColumn();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the same speed floor as the other collision callbacks while contact lasts.
	/// </summary>
	private void OnCollisionStay(Collision collision)
	{
		if(!TrailsMode)
		{
			//these collisions can accumulated of impulse changes, than we reach a moment of no control, therefore I presently limit backwards movements after a crash
			if(GetComponent<Rigidbody>().velocity.magnitude < (maxSpeedNormal - 0.01f))
			{
				GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * maxSpeedNormal;
			}
		}
	}

	/// <summary>
	/// Handles blasts, avatar pickups in trails mode, and deaths. For blasts the branches are
	/// checked in order, and only the first match applies: trails mode, then team mode, then evil
	/// takeover, then blast removal, then plain recolour.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if(other.transform.CompareTag("Blast"))
		{
			BlastScript blast = other.gameObject.GetComponent<BlastScript>();
			// Only a blast in its expanding, flashing phase has any effect.
			if(blast.blastState == BlastScript.BlastState.expandingAndFlashing)
			{
				if(TrailsMode)
				{
					if(canBeBlastetOutOfExistanceByAvatarBlast && !blast.Owner.isEvil)
					{
						deactivateObject();
					}
					else if(owner != blast.Owner && !blast.Owner.isDead)
					{
						// The first argument tells followNewAvatar whether there is an old owner
						// to detach from.
						if(owner != null)
						{
							followNewAvatar(blast.Owner, true, true, true, true, true, blast);
						}
						else
						{
							followNewAvatar(blast.Owner, false, true, true, true, true, blast);
						}
					}
				}
				else if(onlyTeamColorsAndOwners)
				{
					// In team modes a blast recolours to its team colour only when the droplet has
					// no team or belongs to the other team.
					if(teamOwner == null || !blast.Owner.Player.Team.sameTeam(teamOwner))
					{
						setOwner(blast.Owner, true, true, blast);
						changeColorSlowly(blast.Owner.Player.Team.TeamColor);
						AudioManager.Instance.BlastMadeDroppletChangeColor_OutsideTrailsMode(this, blast, blast.Owner.Player.Team.TeamColor);
					}
				}
				else if(blast.Owner.isEvil && !evilOwner())
				{
					// An evil blast takes over any droplet that is not already evil-owned, and
					// uses the blast's own colour.
					setOwner(blast.Owner, true, true, blast);
					changeColorSlowly(blast.Color);
					AudioManager.Instance.BlastMadeDroppletChangeColor_OutsideTrailsMode(this, blast, blast.Color);
				}
				else if(canBeBlastetOutOfExistanceByAvatarBlast && !blast.Owner.isEvil)
				{
					deactivateObject();
				}
				else if(owner != blast.Owner)
				{
					// A non-evil owner changes hands to any new blast owner. An evil-owned droplet
					// is taken only by a non-evil blast.
					if(!evilOwner() || !blast.Owner.isEvil)
					{
						setOwner(blast.Owner, true, true, blast);
						changeColorSlowly(blast.Owner.PlayerColor);
						AudioManager.Instance.BlastMadeDroppletChangeColor_OutsideTrailsMode(this, blast, blast.Owner.PlayerColor);
					}
				}
			}
		}
		else if(other.transform.CompareTag("Player"))
		{
			// In trails mode another avatar collects the droplet by touching it, but only if it
			// was never activated or has been orphaned.
			PlayerBody otherBody = other.gameObject.GetComponent<PlayerBody>();
			PlayerAvatarScript otherPlayer = otherBody.getOwner();
			
			if(TrailsMode)
			{
				if(otherPlayer != owner)
				{
					if(inkState == InkState.notActivated || followingState == FollowerState.orphaned)
					{
						if(followingState == FollowerState.orphaned)
						{
							// An orphan is made neutral first, so changeColorSlowly inside
							// followNewAvatar cannot make it hostile while it is still white.
							inkState = InkState.neutral;
						}
						followNewAvatar(otherPlayer, (owner != null), true, false, true, true, null);
						AudioManager.Instance.AvatarCollectedDroppletInTrailsMode(otherPlayer, this);
					}
				}
			}
		}
		else if(other.transform.CompareTag("FadeToDeathTrigger"))
		{
			DeathFadeTrigger ownDeathFader = other.gameObject.GetComponent<DeathFadeTrigger>();
			PlayerAvatarScript killedAvatar = ownDeathFader.owner;
			bool questionMarkAvatarsAreEvil = false;
			
			// Decides whether the killer inherits the droplets of the avatar that was killed.
			// Outside practice modes this is always true.
			if(UniversalGameController.endTrainingAfterFirstDeath)
			{
				questionMarkAvatarsAreEvil = killedAvatar.Killer == null || !killedAvatar.Killer.isEvil;
			}
			else
			{
				questionMarkAvatarsAreEvil = !killedAvatar.playerBody.LastPlayerToDieThisRound;
			}
			
			if(!GlobalData.GameModeIsPracticeMode())
			{
				questionMarkAvatarsAreEvil = true;
			}
			
			if(!TrailsMode)
			{
				// Outside trails mode, a dead owner's droplet passes to the killer and takes the
				// killer's colour, if there is a killer and the rule above allows it.
				if(killedAvatar == owner)
				{
					if(killedAvatar.Killer != null)
					{
						if(questionMarkAvatarsAreEvil)
						{
							setOwner(killedAvatar.Killer, false, true);
							changeColorSlowly(killedAvatar.Killer.PlayerColor);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Makes the droplet a follower heading to newAvatar's trail. It can update both avatars'
	/// follower lists, clears any shot, and reassigns the owner. If it had an owner before, it
	/// fades to white until followToPosition seats it and applies the new colour.
	/// </summary>
	public void followNewAvatar(PlayerAvatarScript newAvatar, bool hadOwnerBefore, bool shouldAddToNewAndRemoveFromOldAvatar, bool blastInduced, bool informGameControllerOfActivationIfNotActivated, bool addedByNormalCollectionByPlayer, BlastScript blast = null)
	{
		if(blastInduced)
		{
			AudioManager.Instance.BlastMadeDroppletFollowNewAvatar_InTrailsMode(this, newAvatar, blast);
		}
		
		if(hadOwnerBefore && shouldAddToNewAndRemoveFromOldAvatar)
		{		
			if(owner != null)
			{
				// A shotSharp droplet is not removed from the old owner's followers.
				if(followingState != FollowerState.shotSharp)
				{
					owner.playerBody.removeFollower(this);
				}
			}
		}
		if(shouldAddToNewAndRemoveFromOldAvatar)
		{
			newAvatar.playerBody.addFollower(this, addedByNormalCollectionByPlayer);
		}
		followingState = FollowerState.movingToTrailPosition;
		shotInProgress = false;
		setOwner(newAvatar, blastInduced, informGameControllerOfActivationIfNotActivated, blast);
		inkState = InkState.neutral;
		additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor = 0;
		// A new follower shows white while it travels and takes its owner's colour only when
		// followToPosition seats it.
		if(hadOwnerBefore)
		{
			changeColorSlowly(GlobalColors.White);
		}
		RestoreOpticalDepthToNormal();
	}


	private bool evilOwner()
	{
		return owner != null && owner.isEvil;
	}

	/// <summary>
	/// Forwards with no blast, so no blast is credited. The log flags callers that say a blast
	/// caused the change without passing one.
	/// </summary>
	public void setOwner(PlayerAvatarScript newOwner, bool blastInduced, bool informGameControllerOfActivationIfNotActivated)
	{
		if(blastInduced)
		{
			Debug.Log("blast induced owner change for sphere, but no blast given");
		}
		setOwner(newOwner, blastInduced, informGameControllerOfActivationIfNotActivated, null);
	}

	/// <summary>
	/// Records team ownership, moves the graphics to an evil or coloured depth layer, and stores
	/// the owner. It notifies the controller on first activation, and also when a droplet passes
	/// from an evil owner to a non-evil one.
	/// </summary>
	public void setOwner(PlayerAvatarScript newOwner, bool blastInduced, bool informGameControllerOfActivationIfNotActivated, BlastScript blastResponsible)
	{
		if(blastInduced && blastResponsible != null)
		{
			blastResponsible.SphereHasBeenColoredByThisBlast();
		}
		PlayerAvatarScript oldOwner = owner;
		
		// In team modes a null newOwner leaves the previous team in place.
		if(onlyTeamColorsAndOwners)
		{
			if(newOwner != null)
			{
				teamOwner = newOwner.Player.Team;
			}
		}

		//move droppelet forward
		if(newOwner != null && newOwner.isEvil)
		{
			// Evil-owned droplets are drawn at their own layer range.
			float newDroppletLayer = GlobalOpticalLayers.getNextDroppletEvilLayer();
			graphicsParent.position = new Vector3(transform.position.x, transform.position.y, newDroppletLayer);
		}
		else if(inkState == InkState.notActivated || evilOwner())
		{
			// evilOwner() still sees the old owner here, because owner is assigned only after this
			// point.
			float coloredDroppletLayer = GlobalOpticalLayers.getNextDroppletColoredLayer();
			graphicsParent.position = new Vector3(transform.position.x, transform.position.y, coloredDroppletLayer);
		}
		
		owner = newOwner;
		// On first activation the droplet becomes neutral. In goal mode it is also taken out of
		// the circle formation.
		if(inkState == InkState.notActivated)
		{
			inkState = InkState.neutral;
			if(informGameControllerOfActivationIfNotActivated)
			{
				gameController.inkDroppletActivated(this, blastInduced);
			}
			if(goalMode)
			{
				InkDroppletCircleLeader.Instance.removeFromCircle(this);
			}
		}
		else if(oldOwner != null && oldOwner.isEvil && newOwner != null && !newOwner.isEvil)
		{
			// The controller is notified only when a droplet goes from an evil owner to a non-evil
			// owner. The opposite direction is not reported.
			gameController.inkDroppletReColoredFromEvilToColor(this, blastInduced);
		}
	}

	public PlayerAvatarScript getOwner()
	{
		return owner;
	}
	
	public void setGameController(UniversalGameController controller)
	{
		gameController = controller;
	}

	/// <summary>
	/// Detaches from the owner's trail in trails mode, then returns itself to the pool, hides, and
	/// notifies the controller.
	/// </summary>
	public override void deactivateObject()
	{
		if(TrailsMode)
		{
			if(owner != null)
			{
				if(followingState != FollowerState.shotSharp)
				{
					owner.playerBody.removeFollower(this);
				}
			}
		}
		prefabManager.deactivate(this);
		gameObject.SetActive(false);
		gameController.inkDroppletDeactivated(this);
	}
	
	public override void destroyObject()
	{
		Destroy(gameObject);
	} 
	
	/// <summary>
	/// Builds the two colour spheres under graphicsParent. The first sphere gets mesh density and
	/// anti-aliasing settings picked for the current pixels per world unit, and the second is
	/// cloned from it. It then records the shared standard sphere placement and sets up both
	/// spheres.
	/// </summary>
	public override void initializeObjectFirstTime()
	{


		prefabManager = GlobalPrefabManager.getInkDroppletManager();
		inkState = InkState.notActivated;
		
		//new ball graphics
		DensityAndAliasingChooser bestAliasingChooser = DensityAndAliasingChooser.getInkDroppletChooser();
		DensityAndAliasingData densityAndAliasingData = bestAliasingChooser.getBestDensityAndAliasingDataFor(GlobalData.getPixelPerWorldUnit());
		
		
		GameObject firstSphere = Instantiate(inkDroppletSphere) as GameObject;
		InkDroppletSphereScript firstSphereScript = firstSphere.GetComponent<InkDroppletSphereScript>();
		firstSphereScript.setProperties(densityAndAliasingData.VertexDensity, densityAndAliasingData.AliasingWidth);
		firstSphereScript.transform.parent = graphicsParent;
		firstSphereScript.transform.localPosition = Vector3.zero;
		firstSphereScript.setVisible(true);
		currentColorSphere = firstSphereScript;
		firstSphereScript.initializeDroppletColors();

		
		// Cloning the configured first sphere gives the second one the same density and aliasing
		// settings.
		GameObject secondSphere = Instantiate(firstSphere.gameObject) as GameObject;
		InkDroppletSphereScript secondSphereScript = secondSphere.GetComponent<InkDroppletSphereScript>();
		secondSphereScript.transform.parent = graphicsParent;
		secondSphereScript.transform.localPosition = Vector3.zero;
		secondSphereScript.setVisible(false);
		secondColorSphere = secondSphereScript;
		
		//store scales
		standardColorSphereLocalScale = currentColorSphere.transform.localScale;
		standardColorSphereLocalPosition = currentColorSphere.transform.localPosition;
		
		//colorState management
		setColor(neutralColor);
		// The droplet's scale becomes (1.5, 1.5, 1), and that value is stored as
		// standardLocalScale.
		transform.localScale = new Vector3(overgrowFactor, overgrowFactor, 1f);
		standardLocalScale = transform.localScale;
		currentColorSphere.initializeEachOne(this);
		secondColorSphere.initializeEachOne(this);
		currentColorSphere.initializeExplosionColors();
	}

	/// <summary>
	/// Used for copies, whose sphere fields are already populated. It rebinds the spheres to this
	/// droplet and skips the static captures and explosion colour setup.
	/// </summary>
	public override void initializeVariablesForCopy()
	{
		prefabManager = GlobalPrefabManager.getInkDroppletManager();
		inkState = InkState.notActivated;
		
		//colorState management
		setColor(neutralColor);
		transform.localScale = new Vector3(overgrowFactor, overgrowFactor, 1f);
		currentColorSphere.initializeEachOne(this);
		secondColorSphere.initializeEachOne(this);
	}
	
	
	/// <summary>
	/// Checks run in order, and any true result spares the avatar: dying is blocked, team mode, not
	/// hostile, practice friendliness, the avatar is the owner, the avatar's colour matches the
	/// colour now growing in, or the round is under 0.5 seconds old.
	/// </summary>
	public bool isFriendly(PlayerAvatarScript avatar)
	{
		if(DemoMode.DyingIsBlocked())
		{
			return true;
		}
		if(onlyTeamColorsAndOwners)
		{
			return true;
		}
		if(inkState != InkState.hostile)
		{
			return true;
		}
		if(friendlyToAllIfNotEvil && !evilOwner())
		{
			return true;
		}
		if(Equals(avatar, owner))
		{
			return true;
		}

		//test to prevent the kill of an avatar that has changed color last moment
		if(colorChangeState == ColorChangeState.growing || colorChangeState == ColorChangeState.shrinking)
		{
			// While a colour change runs, the avatar whose colour is growing in is spared even if
			// the owner field points elsewhere.
			if(avatar.PlayerColor.sameColor(secondColorSphere.getColor()))
			{
				return true;
			}
		}

		//hack for spawning avatars, as we have to wait for the sphere to get them first
		if(UniversalGameController.roundTimePassed < 0.5f)
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// A droplet with no team harms no rain wall, and it never harms its own team's wall.
	/// </summary>
	public bool isFriendly(RainPointWall wall)
	{
		if(DemoMode.DyingIsBlocked())
		{
			return true;
		}
		if(teamOwner == null || teamOwner.sameTeam(wall.Team))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// The same rule as the rain-wall overload, applied to goal walls.
	/// </summary>
	public bool isFriendly(GoalWall goalWall)
	{
		if(DemoMode.DyingIsBlocked())
		{
			return true;
		}
		if(teamOwner == null || teamOwner.sameTeam(goalWall.Team))
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	#region trails handling
	/// <summary>
	/// Steers a trail follower by setting its velocity to the displacement divided by deltaTime, so
	/// it would land on pathData in one step. Until seated its speed is capped: 10 units away with
	/// deltaTime 0.02 would need 500, so it is held at 495.
	/// </summary>
	public void followToPosition(Vector3 pathData, bool frontManHasReachedGoalPosition, PlayerAvatarScript pathOwner)
	{
		Vector3 followVector = pathData - transform.position;
		followVector.z = 0f;

		if(followingState == FollowerState.inTrailPosition)
		{
			// A seated follower moves directly to its slot with no speed cap.
			GetComponent<Rigidbody>().velocity = followVector / Time.deltaTime;
		}
		else
		{			
			if(followVector.magnitude / Time.deltaTime > maximumFollowingSpeedBevoreReachingFinalPosition)
			{
				GetComponent<Rigidbody>().velocity = followVector.normalized * maximumFollowingSpeedBevoreReachingFinalPosition;
			}
			else
			{
				// A droplet within reach is seated only once the avatar's front follower is in
				// position. Seating clears the shot flag, restarts the hostility counter and
				// applies the owner's colour.
				if(frontManHasReachedGoalPosition)
				{
					followingState = FollowerState.inTrailPosition;
					shotInProgress = false;
					stepsSinceGrowingHostile = 0;
					changeColorSlowly(pathOwner.PlayerColor);
				}
				GetComponent<Rigidbody>().velocity = followVector / Time.deltaTime;
			}
		}
		
		// Counts down the extra delay added by predecessorDisapperead, one step per call, until it
		// reaches zero.
		if(additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor > 0)
		{
			additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor--;
		}
	}
	
	/// <summary>
	/// Uses fixedDeltaTime, unlike followToPosition, so the droplet reaches newPosition in one
	/// physics step. Only x and y are followed.
	/// </summary>
	public void followInCircle(Vector3 newPosition)
	{
		Vector2 followVector = new Vector2(newPosition.x - transform.position.x, newPosition.y - transform.position.y);
		GetComponent<Rigidbody>().velocity = followVector / Time.fixedDeltaTime;
	}
	
	/// <summary>
	/// Teleports in x and y and keeps the droplet's own depth.
	/// </summary>
	public void goToPositionInCircleImmediately(Vector3 newPosition)
	{
		transform.position = new Vector3(newPosition.x, newPosition.y, transform.position.z);
	}
	
	/// <summary>
	/// Only a seated follower whose post-loss delay has expired can be fired.
	/// </summary>
	public bool canBeShot()
	{
		return followingState == FollowerState.inTrailPosition && (additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor == 0);
	}

	/// <summary>
	/// Marks the droplet as a shot, records the firing body for the revenge rule, and moves the
	/// collider to the shot layer. The speed is set elsewhere. FixedUpdateCustom then holds it at
	/// 450 or more.
	/// </summary>
	public void shoot(PlayerBody shotBy)
	{
		this.shotBy = shotBy;
		AudioManager.Instance.DroppletIsShotInTrailsMode(this);
		followingState = FollowerState.shotSharp;
		shotInProgress = true;
		generalCollider.gameObject.layer = inkDroppletShotSharpLayer;
	}

	/// <summary>
	/// Starts the pre-shot phase: it resets the kill count, flashes whichever sphere is showing,
	/// and moves the graphics to a flashing depth layer.
	/// </summary>
	public void prepareShot()
	{
		shotInProgress = true;
		numberOfPlayersDestroyedThisShot = 0;
		AudioManager.Instance.DroppletIsPreparedForShootingInTrailsMode(this);
		if(colorChangeState != ColorChangeState.NoChangeNeeded)
		{
			secondColorSphere.flashContinuously();
		}
		else
		{
			currentColorSphere.flashContinuously();
		}
		graphicsParent.position = new Vector3(transform.position.x, transform.position.y, GlobalOpticalLayers.getNextDroppletFlashingLayer());
	}

	private bool ShotInProgress()
	{
		return shotInProgress;
	}
	
	/// <summary>
	/// Lets the next follower in the trail turn hostile only after this one has been seated for 4
	/// steps.
	/// </summary>
	public bool nextFollowerMayGrowHostile()
	{
		return followingState == FollowerState.inTrailPosition && stepsSinceGrowingHostile >= stepsUntilNextFollowerMayGrowHostile;
	}
	
	
	/// <summary>
	/// Adds 4 × 2 + 2 = 10 delay steps. Repeated losses add up.
	/// </summary>
	public void predecessorDisapperead()
	{
		additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor += stepsUntilNextFollowerMayGrowHostile * 2 + 2;
	}
	
	/// <summary>
	/// A new follower takes over its predecessor's remaining delay.
	/// </summary>
	public void setPredecessor(InkDroppletScript predecessor)
	{
		additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor = predecessor.additionalStepsAwayFromTargetDueToDisappearanceOfPredecessor;
	}

	#endregion trails handling
	
	//special handlings
	public void becomeOrphan(bool killedByEvilAvatarInPracticeMode)
	{
		// Drops the owner without touching any follower list, so callers must have detached the
		// droplet already or be removing it from a shot.
		AudioManager.Instance.DroppletLoosesMaster_AfterShotAndWallHit_InTrailsMode(this);
		owner = null;
		inkState = InkState.neutral;
		followingState = FollowerState.orphaned;
		shotInProgress = false;
		// When true, the droplet keeps its current colour instead of fading to white.
		if(!killedByEvilAvatarInPracticeMode)
		{
			changeColorSlowly(GlobalColors.White);
		}
		RestoreOpticalDepthToNormal();
	}
	
	/// <summary>
	/// Sets the launch speed to maxSpeedNormal whatever the length of direction.
	/// </summary>
	public void startMovingWithDirection(Vector3 direction)
	{
		GetComponent<Rigidbody>().velocity = direction.normalized * maxSpeedNormal;
	}
	
	

	/// <summary>
	/// Disables all colliders, cuts short any colour change so the final colour explodes, and
	/// starts the explosion that FixedUpdateCustom runs for 42 steps.
	/// </summary>
	internal void explode(bool makeSound)
	{
		if(makeSound)
		{
			AudioManager.Instance.DroppletExplodesAfterGoalHit(this);
		}

		inkState = InkState.exploding;
		allColliders.SetActive(false);
		timeStepsForExplosionPassed = 0;
		if(colorChangeState != ColorChangeState.NoChangeNeeded)
		{
			switchToNewColorSphere();
		}
		currentColorSphere.initializeExplosion();
	}

	/// <summary>
	/// Clears both kinds of ownership and fades to white. inkState stays neutral, so the white
	/// colour does not make the droplet hostile.
	/// </summary>
	internal void ReturnToWhiteAfterRainWallHit()
	{
		owner = null;
		teamOwner = null;
		inkState = InkState.neutral;
		changeColorSlowly(GlobalColors.White);
	}

	/// <summary>
	/// Hands the droplet to the first member of Team2 and fades it to that team's colour. The
	/// avatar is checked for null only after setOwner has already used it.
	/// </summary>
	internal void becomeEvil()
	{
		TeamInGame evilTeam = GlobalData.Team2;
		setOwner(evilTeam.getMembers()[0].Avatar, false, true);
		if (evilTeam.getMembers()[0].Avatar == null)
		{
			Debug.Log("///////////////////////          evil avatar missing, BUG");
		}
		changeColorSlowly(evilTeam.TeamColor);
	}

	/// <summary>
	/// Counts players destroyed during the current shot, and records the piercing-shot achievement
	/// once a single shot has destroyed two.
	/// </summary>
	internal void PlayerDestroyed()
	{
		if(ShotInProgress())
		{
			numberOfPlayersDestroyedThisShot++;
			if(numberOfPlayersDestroyedThisShot >= 2)
			{
				SteamStatsAndAchievements.getInstance().SetPiercingShotAchievedThisGame();
			}
		}
	}
}
