/*
 * Drags the background picture horizontally during level select. Pressing records the world-space
 * pointer and the picture's position. Holding moves the picture by a third of the pointer's
 * travel, kept between pointRight and 0, and releasing ends the drag. isBlocked stops a drag from
 * starting, and the static isScrolling and dX tell other code whether and how far the pointer is
 * dragging.
 */
using UnityEngine;


public class CameraSwipe : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 endPos;
    private Vector3 position;
    public static bool isScrolling;
    public static bool isBlocked;
    private float currentTime;
    private float maxTime;
    public static float pointRight;
    public static float dX;

    public void f_Init()
    {
        // Twice the negated world x of the screen's left edge, minus 5.34: with the left edge at
        // -2.0 this gives 4.0 - 5.34 = -1.34.
        pointRight = Camera.main.ScreenToWorldPoint(Vector3.zero).x * (-2) - 5.34f;
    }

    void Update()
    {
        if (GameState.uiState == GameState.UIStates.SelectLevel)
        {
            if (Input.GetMouseButtonDown(0) && !isScrolling && !isBlocked)
            {
                startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                position = GameState.gameState.bgPicture.localPosition;
                isScrolling = true;
            }
            else
                if (Input.GetMouseButton(0) && isScrolling)
            {
                endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The offset is always taken from the press point and the starting position, not
                // added up per frame: a 0.9-unit drag to the left puts the picture 0.3 left of
                // where it started.
                if (startPos.x > endPos.x)
                {
                    dX = startPos.x - endPos.x;
                    // Stops moving once x is within 0.15 of the limit, and a long move in one frame
                    // stops at the limit itself.
                    if (GameState.gameState.bgPicture.localPosition.x > pointRight + 0.15f)
                    {
                        GameState.gameState.bgPicture.localPosition = new Vector3(Mathf.Max(position.x - (startPos.x - endPos.x) / 3.0f, pointRight), position.y, position.z);
                    }
                }
                else
                {
                    dX = endPos.x - startPos.x;
                    if (GameState.gameState.bgPicture.localPosition.x < -0.15f)
                    {
                        GameState.gameState.bgPicture.localPosition = new Vector3(Mathf.Min(position.x - (startPos.x - endPos.x) / 3.0f, 0), position.y, position.z);
                    }
                }
            }
            else
                if (Input.GetMouseButtonUp(0) && isScrolling)
            {
                startPos = Vector3.zero;
                endPos = Vector3.zero;
                isScrolling = false;
            }
        }
    }
}
