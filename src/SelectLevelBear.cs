/*
 * Places the level-map marker on the star of the highest unlocked level, turned toward the next
 * star, and lets a tap start that level. Start positions it once; OnEnable resets the background
 * and flags the next Update to refresh the stars and scroll the background. Setting the static
 * isMoving while the current level equals maxLevel animates the marker from the previous star and
 * then loads the level; setting updateBear snaps it into place instead. Scene loading goes through
 * C_Fader, which calls onNextScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectLevelBear : MonoBehaviour
{
    public GameObject controller;
    public GameObject stars;
    /// <summary>
    /// isMoving and updateBear are requests that this script clears once it has acted on them;
    /// isBlockedReturn stays raised while the move runs.
    /// </summary>
    public static bool isMoving;
    public static bool updateBear;
    public static bool isBlockedReturn;
    /// <summary>
    /// The Z turn currently applied by this script, kept so it can be undone before a new one is
    /// applied.
    /// </summary>
    private float angle;
    private bool setBear;
    public BoxCollider2D collider;

    private void Start()
    {
        this.setPositionBear();
    }

    private void OnEnable()
    {
        GameState.gameState.bgPicture.localPosition = new Vector3(0, 0, GameState.gameState.bgPicture.localPosition.z);
        this.setBear = true;
    }

    private void Update()
    {
        // The refresh frame returns early, so moves, snaps and taps wait until the following
        // frame.
        if (this.setBear)
        {
            SelectLevelStars.isLevelUpdated = true;
            this.setBear = false;
            this.setPositionBackground();

            return;
        }
        
        // moveBear clears isMoving on its first step, before StartCoroutine returns, so only one
        // move starts; 25 is the last star.
        if (isMoving && GameState.currentLevel == GameState.maxLevel && GameState.maxLevel <= 25)
        {
            CameraSwipe.isBlocked = true;
            isBlockedReturn = true;
            this.StartCoroutine("moveBear");
        }

        if (updateBear)
        {
            if (GameState.maxLevel <= 25)
            {
                updateBear = false;
                // starPositions is zero-based: level n sits at index n - 1 and the next star at
                // index n, so maxLevel must be at least 1.
                this.gameObject.transform.position = new Vector2(SelectLevelStars.starPositions[GameState.maxLevel - 1].x, SelectLevelStars.starPositions[GameState.maxLevel - 1].y);
                if (GameState.maxLevel < 25)
                {
                    // Undoes the previous turn before applying the new one, so angle always equals
                    // the turn now on the transform.
                    this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, -this.angle);
                    this.angle = this.getAngleToStar(SelectLevelStars.starPositions[GameState.maxLevel].x, SelectLevelStars.starPositions[GameState.maxLevel].y);
                    this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, this.angle);
                }
            }
        }

        // A release counts only if it lands on the collider, no swipe is in progress, the drag was
        // at most 0.1 and no other button has claimed the press; setting isAnyButtonPressed then
        // blocks other handlers that test it.
        if (!isMoving && Input.GetMouseButtonUp(0) && this.collider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            && !CameraSwipe.isScrolling && CameraSwipe.dX <= 0.1f && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            C_Audio.f_Play(17);
            GameState.currentLevel = GameState.maxLevel;
            C_Fader.f_Start(this.gameObject, "onNextScene", 1);
        }
    }

    /// <summary>
    /// Atan2 of this position minus the target gives the direction from the star to the marker, and
    /// adding 180 turns it around. A star straight to the right gives atan2(0, negative) = 180,
    /// plus 180 = 360, the same as facing +X.
    /// </summary>
    private float getAngleToStar(float pX, float pY)
    {
        Vector2 position = this.gameObject.transform.position;
        float deltaY = position.y - pY;
        float deltaX = position.x - pX;
        float angleInRad = Mathf.Atan2(deltaY, deltaX);
        return (float)SelectLevelBear.toDegrees(angleInRad) + 180f;
    }
	
	/// <summary>
	/// π radians becomes 180.
	/// </summary>
	public static double toDegrees(double angrad){
		return angrad * 180.0 / Mathf.PI;
	}
	private void setPositionBear()
	{
        // Refreshes starPositions first, since this Start may run before SelectLevelStars.Start
        // fills it.
        this.stars.GetComponent<SelectLevelStars>().setStarsState();
        this.gameObject.transform.position = new Vector2(SelectLevelStars.starPositions[GameState.maxLevel - 1].x,
                                                         SelectLevelStars.starPositions[GameState.maxLevel - 1].y);

        if (GameState.maxLevel < 25)
        {
            this.angle = this.getAngleToStar(SelectLevelStars.starPositions[GameState.maxLevel].x, SelectLevelStars.starPositions[GameState.maxLevel].y);
            this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, this.angle);
        }
        else
        {
            // The last star has no next one, so a fixed turn of -45 is used.
            this.angle = -45;
            this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, this.angle);
        }
    }

    private IEnumerator moveBear()
    {
        isMoving = false;
        GameState.isAnyButtonPressed = true;
        // Needs maxLevel to be at least 2; the marker goes from the previous star to the current
        // one over maxTime seconds.
        Vector2 startPosition = SelectLevelStars.starPositions[GameState.maxLevel - 2];
        Vector2 endPosition = SelectLevelStars.starPositions[GameState.maxLevel - 1];
        float currentTime = 0;
        float maxTime = 1;
        C_Audio.f_Play(2);
        while (currentTime <= maxTime)
        {
            this.transform.position = Vector2.Lerp(startPosition, endPosition, currentTime/maxTime);
            currentTime += Time.deltaTime;
            yield return null;
        }
        
        if (GameState.maxLevel < 25)
        {
            this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, -this.angle);
            this.angle = this.getAngleToStar(SelectLevelStars.starPositions[GameState.maxLevel].x, SelectLevelStars.starPositions[GameState.maxLevel].y);
            this.gameObject.transform.Rotate(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, this.angle);
        }
        
        // Loads the level after the move; the camera lock and isBlockedReturn are released on the
        // same frame.
        C_Fader.f_Start(this.gameObject, "onNextScene", 1);

        CameraSwipe.isBlocked = false;
        isBlockedReturn = false;
    }

    /// <summary>
    /// Callback named in C_Fader.f_Start; resets the bear and the rod before the level loads.
    /// </summary>
    public void onNextScene(object _params)
    {
        this.controller.GetComponent<GameState>().resetBearAndRod();
        this.controller.GetComponent<GameState>().loadLevel();
    }

    /// <summary>
    /// Shifts the background left from the x of 0 set by OnEnable, by an amount chosen by maxLevel:
    /// none below 10, 1 for 10 to 15, 1.6 for 16 to 19, and maxLevel × 0.1 from 20 up, so level 22
    /// ends at -2.2. The result is then kept from going past CameraSwipe.pointRight + 0.15.
    /// </summary>
    private void setPositionBackground()
    {
        if (GameState.maxLevel < 10)
        {
            GameState.gameState.bgPicture.localPosition = new Vector3(GameState.gameState.bgPicture.localPosition.x,
                                                                      GameState.gameState.bgPicture.localPosition.y,
                                                                      GameState.gameState.bgPicture.localPosition.z);
        }
        else if (GameState.maxLevel >= 10 && GameState.maxLevel < 16)
        {
            GameState.gameState.bgPicture.localPosition = new Vector3(GameState.gameState.bgPicture.localPosition.x - 1 ,
                                                                      GameState.gameState.bgPicture.localPosition.y,
                                                                      GameState.gameState.bgPicture.localPosition.z);
        }
        else if (GameState.maxLevel >= 16 && GameState.maxLevel < 20)
        {
            GameState.gameState.bgPicture.localPosition = new Vector3(GameState.gameState.bgPicture.localPosition.x - 1.6f ,
                                                                      GameState.gameState.bgPicture.localPosition.y,
                                                                      GameState.gameState.bgPicture.localPosition.z);
        }
        else if (GameState.maxLevel >= 20)
        {
            GameState.gameState.bgPicture.localPosition = new Vector3(GameState.gameState.bgPicture.localPosition.x - (GameState.maxLevel * 0.1f) ,
                                                                      GameState.gameState.bgPicture.localPosition.y,
                                                                      GameState.gameState.bgPicture.localPosition.z);
        }

        if (GameState.gameState.bgPicture.localPosition.x < CameraSwipe.pointRight + 0.15f)
        {
            GameState.gameState.bgPicture.localPosition = new Vector3(CameraSwipe.pointRight + 0.16f,
                                                                    GameState.gameState.bgPicture.localPosition.y,
                                                                    GameState.gameState.bgPicture.localPosition.z);
        }
    }
}
