/*
 * Runs the player character as a state machine steered through the static bearState, while the
 * boat drifts sideways every frame. Each Update dispatches on bearState, and most cases start a
 * coroutine. That coroutine first sets bearState to Waiting so it is not started again on the next
 * frame. It then plays a Spine animation and waits for it, or for FRod.rodState, before handing
 * over to the next state and updating FRod's static rodState and hasFish. Borders are fractions of
 * WorldBorders.borders, and bearDirection is never assigned here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Bear : MonoBehaviour
{
	public static SkeletonAnimation bearAnimation = null;
	public GameObject controller;
	public static bearStates bearState;
	public static TrackEntry animation;
	public SpriteRenderer hook;
	public float boatSpeed;
	public float speedMultiplierWhale;
	public float minHorBorder;
	public float maxHorBorder;
	public float changeHorTimer;
	Vector2 boatDirection;
	float horTimer;
	float speedHor;
	bool toChangeHor;
	bool isSwimming;
	bool isFollowing;
	public static Vector3 bearDirection;
	public static Vector3 bearPosition;

	/// <summary>
	/// Caches the Spine component in the static field and picks a starting drift to the left or
	/// right.
	/// </summary>
	void OnEnable () {
		bearAnimation = gameObject.GetComponent<SkeletonAnimation> ();
		setHorizontalRandDir (ref boatDirection);
	}
	void Update ()
	{
		// State is handled before the move, and bearPosition is stored after it, so
		// comparePositions reads this frame's position.
		checkState ();
		boatMove (boatDirection, boatSpeed);
		bearPosition = transform.position;
	}
	void checkState ()
	{
		// setHook leaves the state unchanged when crab is already the current animation, so it is
		// started again each frame until another script changes bearState.
		switch (bearState) {
		case bearStates.Waiting:
			StartCoroutine ("waiting");
			break;
		case bearStates.Idle:
			idle ();
			break;
		case bearStates.ThrowHook:
			StartCoroutine ("throwHook");
			break;
		case bearStates.SetHook:
			StartCoroutine ("setHook");
			break;
		case bearStates.SmallFishPull:
			StartCoroutine ("smallFishPull");
			break;
		case bearStates.MediumFishPull:
			StartCoroutine ("mediumFishPull");
			break;
		case bearStates.BigFishPull:
			StartCoroutine ("bigFishPull");
			break;
		case bearStates.SecondaryFishPull:
			StartCoroutine ("secondaryFishPull");
			break;
		case bearStates.ThrowToBucket:
			StartCoroutine ("throwToBucket");
			break;
		case bearStates.GetShocked:
			StartCoroutine ("getShocked");
			break;
		case bearStates.FollowFish:
			// followFish can wait for many frames while the state stays FollowFish, so isFollowing
			// stops a new coroutine being stacked on each of them.
			if (!isFollowing) {
				StartCoroutine ("followFish");
			}
			break;
		case bearStates.Swim:
			swim ();
			break;
		case bearStates.Happy:
			StartCoroutine ("happyBear");
			break;
		}
	}

	void boatMove (Vector2 directionHorizontal, float speedHorizontal)
	{
		// The step is per frame, scaled by Time.timeScale rather than deltaTime, so it is zero
		// while time is paused.
		transform.Translate (directionHorizontal * speedHorizontal * Time.timeScale);
		checkBordersHorizontal (minHorBorder, maxHorBorder);
		changeHorizontalDir (toChangeHor);
	}
	/// <summary>
	/// Borders are fractions of WorldBorders.borders.x. For example, with borders.x 5 and max 0.8
	/// the boat turns left once x reaches 4, and with min -0.8 it turns right at x -4.
	/// </summary>
	public void checkBordersHorizontal (float min, float max)
	{
		if (gameObject.transform.position.x >= WorldBorders.borders.x * max) {
			boatDirection = Vector2.left;
		} else if (gameObject.transform.position.x <= WorldBorders.borders.x * min) {
			boatDirection = Vector2.right;
		}
	}
	/// <summary>
	/// The argument is a local copy, so setting it only affects this call. horTimer adds up frame
	/// time, and once it reaches changeHorTimer a new random direction is drawn and the timer
	/// resets; with changeHorTimer 3 this happens every 3 seconds.
	/// </summary>
	public void changeHorizontalDir (bool toChangeHorizontal)
	{
		if (!toChangeHorizontal) {
			horTimer += Time.deltaTime;
			if (horTimer >= changeHorTimer) {
				toChangeHorizontal = true;
			}
		}
		if (toChangeHorizontal) {
			setHorizontalRandDir (ref boatDirection);
			toChangeHorizontal = false;
			horTimer = 0;
		}
	}
	public void setHorizontalRandDir (ref Vector2 direction)
	{
		// Integer Random.Range excludes the upper bound, so this yields -1, 0 or 1. A 0 retries by
		// recursion, which gives left and right equal odds. The retry writes boatDirection, the
		// only argument passed here.
		int randomDir = Random.Range (-1, 2);
		if (randomDir == -1) {
			direction = Vector2.left;
		} else if (randomDir == 0) {
			setHorizontalRandDir (ref boatDirection);
		} else if (randomDir == 1) {
			direction = Vector2.right;
		}
	}
	void swim ()
	{
		if (transform.position.x >= WorldBorders.borders.x * minHorBorder && transform.position.x <= WorldBorders.borders.x * maxHorBorder) {
			// Unlike boatMove, this uses deltaTime, so the speed is boatSpeed times
			// speedMultiplierWhale in units per second.
			transform.Translate (bearDirection * (boatSpeed * speedMultiplierWhale) * Time.deltaTime);
		}
	}

	/// <summary>
	/// Started on every frame spent in Waiting and ends after one frame; Waiting only holds the
	/// state while another coroutine owns the flow.
	/// </summary>
	IEnumerator waiting ()
	{
		yield return null;
	}
	void idle ()
	{
		// Queues the looping idle behind whatever track 0 is playing instead of cutting it off,
		// then resets the rod and parks in Waiting so this runs once.
		animation = bearAnimation.state.AddAnimation(0,"idle", true, 0f);
		FRod.rodState = FRod.FRodStates.Waiting;
		FRod.hasFish = false;
		bearState = bearStates.Waiting;


	}
	IEnumerator throwHook ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "toFish", false);
		yield return new WaitForSpineAnimationComplete (animation);
		animation = bearAnimation.state.SetAnimation(0, "idle", true);
		// HookDown has no case in checkState, so the bear stays here until another script sets
		// bearState.
		bearState = bearStates.HookDown;
		FRod.rodState = FRod.FRodStates.Thrown;

	}
	void hookDown ()
	{
	}
	/// <summary>
	/// Loops pull_1 while the rod is in HookUp, then hands over to ThrowToBucket and stops the rod.
	/// mediumFishPull and bigFishPull differ only in the animation.
	/// </summary>
	IEnumerator smallFishPull ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "pull_1", true);
		yield return new WaitWhile (() => FRod.rodState == FRod.FRodStates.HookUp);
		bearState = bearStates.ThrowToBucket;
		FRod.rodState = FRod.FRodStates.Stop;

	}
	IEnumerator mediumFishPull ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "pull_2", true);
		yield return new WaitWhile (() => FRod.rodState == FRod.FRodStates.HookUp);
		bearState = bearStates.ThrowToBucket;
		FRod.rodState = FRod.FRodStates.Stop;


	}
	IEnumerator bigFishPull ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "pull_3", true);
		yield return new WaitWhile (() => FRod.rodState == FRod.FRodStates.HookUp);
		bearState = bearStates.ThrowToBucket;
		FRod.rodState = FRod.FRodStates.Stop;
	}
	/// <summary>
	/// Picks an animation by FRod.fishType and skips the bucket step. The hook's sortingOrder drops
	/// to 1 while the animation plays and goes back to 2 afterwards. Any fishType other than these
	/// five leaves the bear in Waiting.
	/// </summary>
	IEnumerator secondaryFishPull ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "pull_1", true);
		yield return new WaitWhile (() => FRod.rodState == FRod.FRodStates.HookUp);
		FRod.rodState = FRod.FRodStates.Stop;
		if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Shoe) {
			C_Audio.f_Play (4);
			hook.sortingOrder = 1;
			animation = bearAnimation.state.SetAnimation(0, "shoe", false);
			yield return new WaitForSpineAnimationComplete (animation);
			hook.sortingOrder = 2;
			idle ();
		} else if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Can1) {
			C_Audio.f_Play (4);
			hook.sortingOrder = 1;
			animation = bearAnimation.state.SetAnimation(0, "can1", false);
			yield return new WaitForSpineAnimationComplete (animation);
			hook.sortingOrder = 2;
			idle ();
		} else if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Can2) {
			C_Audio.f_Play (4);
			hook.sortingOrder = 1;
			animation = bearAnimation.state.SetAnimation(0, "can2", false);
			yield return new WaitForSpineAnimationComplete (animation);
			hook.sortingOrder = 2;
			idle ();
		} else if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Jellyfish) {
			// The sound depends on which character is playing; any other player state plays none.
			if (GameState.playerState == GameState.PlayerStates.BBear) {
				C_Audio.f_Play (7);
			} else if (GameState.playerState == GameState.PlayerStates.LBear) {
				C_Audio.f_Play (8);
			}
			hook.sortingOrder = 1;
			animation = bearAnimation.state.SetAnimation(0, "jellyfish", false);
			yield return new WaitForSpineAnimationComplete (animation);
			hook.sortingOrder = 2;
			idle ();
		} else if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Octopus) {
			if (GameState.playerState == GameState.PlayerStates.BBear) {
				C_Audio.f_Play (7);
			} else if (GameState.playerState == GameState.PlayerStates.LBear) {
				C_Audio.f_Play (8);
			}
			hook.sortingOrder = 1;
			animation = bearAnimation.state.SetAnimation(0, "octopus", false);
			yield return new WaitForSpineAnimationComplete (animation);
			hook.sortingOrder = 2;
			idle ();
		}
	}
	IEnumerator throwToBucket ()
	{
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "catch", false);
		yield return new WaitForSpineAnimationComplete (animation);
		animation = bearAnimation.state.SetAnimation(0, "idle", true);
		// Idle makes idle run on the next frame, which queues idle again and parks the bear in
		// Waiting.
		bearState = bearStates.Idle;
		FRod.rodState = FRod.FRodStates.Waiting;
		FRod.hasFish = false;
	}

	IEnumerator setHook ()
	{
		// The name check skips restarting crab while it is already current, and FRod.isHook is set
		// only once crab completes.
		if (bearAnimation.AnimationName != "crab") {
			animation = bearAnimation.state.SetAnimation(0, "crab", false);
			bearState = bearStates.Waiting;
			yield return new WaitForSpineAnimationComplete (animation);
			FRod.isHook = true;
			idle ();
		}
	}

	void hookUp ()
	{
		animation = bearAnimation.state.SetAnimation (0, "idle", true);
	}
	IEnumerator getShocked ()
	{
		FRod.rodState = FRod.FRodStates.Stop;
		C_Audio.f_StopLoop ();
		bearState = bearStates.Waiting;
		animation = bearAnimation.state.SetAnimation(0, "skat", false);
		C_Audio.f_Play (15);
		// Both bear and rod switch to HookUp, and loop 18 starts, one second in, before skat has
		// finished; idle follows only when skat completes.
		yield return new WaitForSeconds (1f);
		bearState = bearStates.HookUp;
		FRod.rodState = FRod.FRodStates.HookUp;
		C_Audio.f_PlayLoop (18);
		yield return new WaitForSpineAnimationComplete (animation);
		animation = bearAnimation.state.SetAnimation(0, "idle", true);
		idle ();
	}

	IEnumerator followFish ()
	{
		isFollowing = true;
		// Waits until comparePositions returns true, then switches to Swim with the whale
		// animation and a sound for the current character.
		yield return new WaitUntil (() => comparePositions ());
		bearState = bearStates.Swim;
		animation = bearAnimation.state.SetAnimation (0, "whale", true);
		if (GameState.playerState == GameState.PlayerStates.BBear) {
			C_Audio.f_Play (13);
		} else if (GameState.playerState == GameState.PlayerStates.LBear) {
			C_Audio.f_Play (14);
		}
		isFollowing = false;
		yield return null;
	}
	IEnumerator happyBear ()
	{
		bearState = bearStates.Waiting;
		yield return new WaitForSeconds (0.75f);
		// Returns bones and slots to the setup pose so changes left by the earlier animation do
		// not carry into happy. GameState.setUI runs only after happy completes.
		bearAnimation.skeleton.SetToSetupPose ();
		animation = bearAnimation.state.SetAnimation (0, "happy", false);
		if (GameState.playerState == GameState.PlayerStates.BBear) {
			C_Audio.f_Play (11);
		} else if (GameState.playerState == GameState.PlayerStates.LBear) {
			C_Audio.f_Play (12);
		}
		yield return new WaitForSpineAnimationComplete (animation);
		animation = bearAnimation.state.AddAnimation(0,"idle", true, 0f);
		controller.GetComponent<GameState> ().setUI ();
		idle ();
	}

	public static bool  comparePositions ()
	{
		// Only the Shark, Whale and Turtle types are gated; every other type returns true at once.
		// For these types the result is false while a fish rotated 180 is still right of the bear,
		// or one rotated 0 is still left of FRod.anchorPosition. For example, rotation 180 with the
		// bear at x 1 gives false for a fish at x 3 and true for one at x 0.5. Rotations other
		// than exactly 0 or 180 always pass.
		if (FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Shark || FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Whale || FRod.fishType == (int)SecondaryFishes.SceneSecondaryFishType.Turtle) {
			if ((SecondaryFishes.fishRotation.y == 180 && bearPosition.x < SecondaryFishes.fishPosition.x) || (SecondaryFishes.fishRotation.y == 0 && FRod.anchorPosition.x > SecondaryFishes.fishPosition.x)) {
				return false;
			} else {
				return true;
			}
		} else {
			return true;
		}
	}

	/// <summary>
	/// HookDown and HookUp have no case in checkState, so in those states Update only moves the
	/// boat.
	/// </summary>
	public enum bearStates
	{
		Waiting,
		Idle,
		ThrowHook,
		HookDown,
		SmallFishPull,
		MediumFishPull,
		BigFishPull,
		SecondaryFishPull,
		ThrowToBucket,
		SetHook,
		HookUp,
		GetShocked,
		FollowFish,
		Swim,
		Happy 
	}
}
