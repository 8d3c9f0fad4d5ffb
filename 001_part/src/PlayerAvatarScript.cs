/*
 * Ties one player's data, input, body graphics, movement and following trail together, and passes
 * per-frame calls down to the body. setPlayer links the player both ways and turns the following
 * trail on outside the trail game modes. Death and killer state are kept here and reported to the
 * game controller.
 */
using System;
using UnityEngine;

public class PlayerAvatarScript : MonoBehaviour, IComparable<PlayerAvatarScript> {
	public GraphicsPlayerBody graphics;
	public PlayerBody playerBody;
	private ColorContainer playerColor;
	private PlayerData player;
	
	private UniversalGameController gameController;
	
	public Color32 color;
	public bool isDead;
	
	public OpticalFollowingTrailController opticalFollowingTrailController;
	
	private bool hasDiedThisGame;
	
	public UniversalGameController GameController {
		get {
			return gameController;
		}
	}

	public bool IsDead {
		get {
			return isDead;
		}
		set {
			isDead = value;
			// Setting true also marks the avatar as having died this game; writing the public
			// field directly skips this.
			if(isDead){
				hasDiedThisGame = true;
			}
		}
	}
	
	private bool evil;
	public bool isEvil {
		get {
			return evil;
		}
	}
	
	public PlayerData Player {
		get {
			return player;
		}
	}
	
	private PlayerAvatarScript killer;
	public PlayerAvatarScript Killer {
		get {
			return killer;
		}
		set {
			killer = value;
		}
	}

	public void setPropertiesAndSetup(ColorContainer newColor) {
		playerColor = newColor;
		color = newColor.Color;
		// Graphics are set up before the body's own setup.
		graphics.setPropertiesAndInitialize(newColor);
		playerBody.initialSetup();
	}

	public void setGameController(UniversalGameController controller) {
		gameController = controller;
	}

	public ColorContainer PlayerColor {
		get {
			return playerColor;
		}
		set {
			color = value.Color;
			playerColor = value;
		}
	}
	
	public void setInput (SingleButtonInput newInput) {
		playerBody.Input = newInput;
	}
	
	public void setPlayer (PlayerData player) {
		this.player = player;
		
		player.Avatar = this;
		setInput(player.Input);
		
		if(GlobalData.GameMode == GameMode.TrailsPractice || GlobalData.GameMode == GameMode.TrailsPlay){
			opticalFollowingTrailController.gameObject.SetActive(false);
		} else {
			opticalFollowingTrailController.gameObject.SetActive(true);
			opticalFollowingTrailController.initialize();
		}
	}
	
	public void slowMovementStartAndReset(){
		isDead = false;
		killer = null;
		playerBody.slowMovementStartAndReset();
	}
	
	public void Die () {
		// When the killer was itself killed by this avatar, an achievement flag is set for this
		// game.
		if(killer != null && killer.killer != null && killer.killer == this){
			SteamStatsAndAchievements.getInstance().SetInstantKarmaAchievedThisGame();
		}
		
		gameObject.SetActive(false);
		// playerDied runs before isDead is set, so during that call this avatar still reads as
		// alive.
		gameController.playerDied(this);
		isDead = true;
		hasDiedThisGame = true;
	}
		
	public void setPosition (Vector3 position) {
		playerBody.GetComponent<Rigidbody>().position = position;
	}
	
	public void FixedUpdateCustom () {
		playerBody.FixedUpdateCustom ();
	}
	
	public void UpdateCustom () {
		playerBody.UpdateCustom ();
	}
	
	public void makeEvil(){
		evil = true;
		playerBody.makeEvil();
		
		// Later reads of color and PlayerColor return black.
		color = GlobalColors.Black.Color;
		playerColor = GlobalColors.Black;
	}

	internal void notifyOfMoreInkDroppletsProduced() {
		playerBody.notifyOfMoreInkDroppletsProduced();
	}

	public int CompareTo(PlayerAvatarScript other) {
		// Ordering follows PlayerData's comparison.
		return Player.CompareTo(other.Player);
	}

	internal void SetupForNewGame() {
		// Clears only the died-this-game flag; isDead and killer are cleared by
		// slowMovementStartAndReset.
		hasDiedThisGame = false;
	}

	public bool hasEverDiedThisGame() {
		return hasDiedThisGame;
	}
}
