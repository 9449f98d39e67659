using UnityEngine;

/// <summary>
/// Keeps the half width and half height of the view in world units; the camera looks at the
/// origin, so the screen's top-right corner gives both.
/// </summary>
public class WorldBorders : MonoBehaviour
{
    public static Vector2 borders;

    public void f_Init()
    {
        borders = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
    }
}
