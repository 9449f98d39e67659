/*
 * Scrolls a background tile endlessly left or right from its starting local position.
 */
using UnityEngine;

 /// <summary>
 /// скрол бекграунда
 /// </summary>
public class Scrolling : MonoBehaviour
{
    public float scrollSpeed;
    public float tileSizeX;
    public Direction moveDirection;

    private Vector3 direction;
    private Vector3 startPosition;

    public enum Direction {Right, Left};
    void Start()
    {
        startPosition = transform.localPosition;

        switch(moveDirection)
        {
            case Direction.Left: direction = Vector3.left; break;
            case Direction.Right: direction = Vector3.right; break;
        }
    }

    void Update()
    {
        // Mathf.Repeat wraps the offset into the range 0 to tileSizeX, so the tile jumps back
        // after each full tile width. With speed 2 and tile size 10, at 6 seconds the raw offset
        // of 12 wraps to 2.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeX);
        transform.localPosition = startPosition + direction * newPosition;
    }
}
