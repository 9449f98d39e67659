/*
 * Shows a tap hint over the active character. After a two-second delay a hand pulses on the
 * character twice, and while the character is off-screen beyond the world border an arrow at 80
 * percent of that border points its way. Update starts a new hint whenever none is running and
 * SelectLevelBear.isMoving is false, so the hint repeats as long as the component runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BearTip : MonoBehaviour
{
	public GameObject hand, arrow;
	public GameObject bBear, lBear;
	/// <summary>
	/// Static Transform of whichever character OnEnable picked; any other player state leaves the
	/// previous value in place.
	/// </summary>
	public static Transform bearPosition;
	bool hasTip = false;

	void OnEnable ()
	{
		hand.SetActive (false);
		arrow.SetActive (false);
		if (GameState.playerState == GameState.PlayerStates.BBear) {
			bearPosition = bBear.transform;
		} else if (GameState.playerState == GameState.PlayerStates.LBear) {
			bearPosition = lBear.transform;
		}
	}
	void Update ()
	{
		// StartCoroutine runs showTips up to its first yield at once, so hasTip is already true
		// before the next frame and only one hint runs at a time.
		if (!hasTip && !SelectLevelBear.isMoving) {
			StartCoroutine ("showTips");
		}
	}
	bool isBearVisible ()
	{
		// Renderer.isVisible is true if any camera renders the object, the editor scene view
		// included.
		if (bearPosition.gameObject.GetComponent<Renderer> ().isVisible) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Each pulse lasts maxTime, 1 second. The first half lerps the scale from 1 toward 0.8 by
	/// currentTime/maxTime, reaching 0.9 at 0.5 seconds. The second half lerps from 0.8 to 1 from
	/// that same point, so both halves meet at 0.9 and the pulse ends back at 1.
	/// </summary>
	IEnumerator showTips ()
	{
		hasTip = true;
		float currentTime = 0f;
		float maxTime = 1f;
		Vector3 maxScale = Vector3.one;
		Vector3 minScale = new Vector3 (0.8f, 0.8f, 1f);
		yield return new WaitForSeconds (2f);
		hand.SetActive (true);
		for (int i = 0; i < 2; i++) {
			while (currentTime < maxTime * 0.5f) {//Анимация клика
				hand.transform.localScale = Vector3.Lerp (maxScale, minScale, currentTime / maxTime);
				// The hand follows the character every frame, 0.15 units below its pivot.
				hand.transform.position = new Vector3 (bearPosition.position.x, bearPosition.position.y - 0.15f, bearPosition.position.z);
				// The arrow appears only when the character is unseen and flips toward the side it
				// left by. The checks below hide it whenever the character lies within the
				// borders, seen or not.
				if (!isBearVisible ()) {
					arrow.SetActive (true);
					if (bearPosition.position.x > WorldBorders.borders.x) {
						arrow.GetComponent<SpriteRenderer> ().flipX = false;
					} else if (bearPosition.position.x < -WorldBorders.borders.x) {
						arrow.GetComponent<SpriteRenderer> ().flipX = true;
					}
				}
				arrow.transform.localScale = Vector3.Lerp (maxScale, minScale, currentTime / maxTime);
				// The arrow sits at 80 percent of the border on the character's side, at its
				// height. For example, with borders.x 5 and the character at x 6, it sits at x 4.
				if (bearPosition.position.x > WorldBorders.borders.x) {
					arrow.transform.position = new Vector3 (WorldBorders.borders.x * 0.8f, bearPosition.transform.position.y, 0f);
				} else if (bearPosition.position.x < -WorldBorders.borders.x) {
					arrow.transform.position = new Vector3 (-WorldBorders.borders.x * 0.8f, bearPosition.transform.position.y, 0f);
				} else {
					arrow.SetActive (false);
				}
				currentTime += Time.deltaTime;
				yield return null;
			}
			while (currentTime < maxTime) {
				hand.transform.localScale = Vector3.Lerp (minScale, maxScale, currentTime / maxTime);
				hand.transform.position = new Vector3 (bearPosition.position.x, bearPosition.position.y - 0.15f, bearPosition.position.z);
				if (!isBearVisible ()) {
					arrow.SetActive (true);
					if (bearPosition.position.x > WorldBorders.borders.x) {
						arrow.GetComponent<SpriteRenderer> ().flipX = false;
					} else if (bearPosition.position.x < -WorldBorders.borders.x) {
						arrow.GetComponent<SpriteRenderer> ().flipX = true;
					}
				}
				arrow.transform.localScale = Vector3.Lerp (minScale, maxScale, currentTime / maxTime);
				if (bearPosition.position.x > WorldBorders.borders.x) {
					arrow.transform.position = new Vector3 (WorldBorders.borders.x * 0.8f, bearPosition.transform.position.y, 0f);
				} else if (bearPosition.position.x < -WorldBorders.borders.x) {
					arrow.transform.position = new Vector3 (-WorldBorders.borders.x * 0.8f, bearPosition.transform.position.y, 0f);
				} else {
					arrow.SetActive (false);
				}
				currentTime += Time.deltaTime;
				yield return null;
			}
			// Resetting the time starts the second pulse again from full scale.
			currentTime = 0f;
			yield return null;
		}
		// Clearing hasTip lets Update start another hint, which waits two seconds before showing.
		hasTip = false;
		hand.SetActive (false);
		arrow.SetActive (false);
		yield return null;
	}
	void OnDisable ()
	{
		// A coroutine cut off by deactivation never reaches its own reset, so hasTip is cleared
		// here to let the hint start again.
		hasTip = false;
	}
}
