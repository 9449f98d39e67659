using UnityEngine;

/// <summary>
/// Movement shared by every creature that swims or walks inside borders given as fractions of
/// WorldBorders.borders.
/// </summary>
public interface IMovement
{
    void setVar(float HorizontalMinRange, float HorizontalMaxRange, float VerticalMinRange, float VerticalMaxRange);
    void move();
    void changeHorizontalDir(bool toChangeHorizontal);
    void changeVerticalDir(bool toChangeVertical);
    void checkBordersHorizontal(float min, float max);
    void checkBordersVertical(float min, float max);
    void setHorizontalRandDir(ref Vector2 direction);
    void setVerticalRandDir(ref Vector2 direction);
    void translation(Vector2 directionHorizontal, Vector2 directionVertical, float speedHorizontal, float speedVertical);
}
