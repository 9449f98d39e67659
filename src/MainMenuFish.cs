/*
 * Drives a decorative menu fish. Each LateUpdate it wraps horizontally past the screen edges,
 * bounces between two vertical limits, rerolls its vertical heading on a timer and then moves in
 * world space. The horizontal heading is fixed at Start from the fish's Y rotation, which the
 * spawner sets to 180 for left-facing fish. All borders are fractions of WorldBorders.borders.
 */
using UnityEngine;

public class MainMenuFish : MonoBehaviour, IMovement
{
    public SceneFishType fishType;

    public float changeVertTimer, changeHorTimer, minVertBorder, maxVertBorder;
    public float minHorBorder, maxHorBorder, vertMinSpeed, vertMaxSpeed, horMinSpeed, horMaxSpeed;
    public Rigidbody2D rigidBody;

    bool toChangeVert, toChangeHor;
    Vector2 dirVert, dirHor;
    public float speedVert, speedHor;
    float vertTimer, horTimer;
    
    public Spine.Unity.SkeletonAnimation animation;
    float dX, dY;
    bool isCatched;
    bool fishFly;
    bool isChangedScaleRotation;

    public enum SceneFishType
    {
        Small1 = 1,
        Small2 = 2,
        Small3 = 3,
        Small4 = 4,
        Medium1 = 5,
        Medium2 = 6,
        Medium3 = 7,
        Medium4 = 8,
        Big1 = 9,
        Big2 = 10,
        Big3 = 11,
        Big4 = 12,
        Huge1 = 13,
        Huge2 = 14,
        Huge3 = 15,
        Huge4 = 16,
        Huge5 = 17,
        Huge6 = 18,
        Huge7 = 19,
        Huge8 = 20
    }

    public enum fishesState
    {
        Swimming,
        isPulled,
        toBucket,
        inBucket
    };

    private void Start()
    {
        setVar(horMinSpeed, horMaxSpeed, vertMinSpeed, vertMaxSpeed);
    }

    private void LateUpdate()
    {
        move();
    }
    public void setVar
    (
        float HorizontalMinRange,
        float HorizontalMaxRange,
        float VerticalMinRange,
        float VerticalMaxRange
    )
    {
        // Float Random.Range includes both ends, and both speeds stay fixed after Start.
        speedHor = Random.Range(HorizontalMinRange, HorizontalMaxRange);
        speedVert = Random.Range(VerticalMinRange, VerticalMaxRange);

        setHorizontalRandDir(ref dirHor);
        setVerticalRandDir(ref dirVert);
        toChangeVert = false;
        
    }

    public void move()
    {
        checkBordersHorizontal(minHorBorder, maxHorBorder);
        checkBordersVertical(minVertBorder, maxVertBorder);
        changeVerticalDir(toChangeVert);
        translation(dirHor, dirVert, speedHor, speedVert);
    }

    public void changeHorizontalDir(bool toChangeHorizontal)
    {
        if (!toChangeHorizontal)
        {
            horTimer += Time.deltaTime;
            if (horTimer >= changeHorTimer) toChangeHorizontal = true;
        }
        if (toChangeHorizontal)
        {
            setHorizontalRandDir(ref dirHor);
            toChangeHorizontal = false;
            horTimer = 0;
        }
    }

    public void changeVerticalDir(bool toChangeVertical)
    {
        if (!toChangeVertical)
        {
            // Elapsed time builds up until it reaches changeVertTimer. With a 2 second limit at 60
            // frames per second, the heading is rerolled about every 120 frames, and the timer
            // then restarts at zero.
            vertTimer += Time.deltaTime;
            if (vertTimer >= changeVertTimer) toChangeVertical = true;
        }
        if (toChangeVertical)
        {
            setVerticalRandDir(ref dirVert);
            toChangeVertical = false;
            vertTimer = 0;
        }
    }

    public void checkBordersHorizontal(float min, float max)
    {
        // The exit threshold lies 25% beyond the border value, while the re-entry point is the
        // border value itself. With borders.x 5, min -1 and max 1, a fish reaching x 6.25 jumps to
        // x -5.
        if (gameObject.transform.position.x >= WorldBorders.borders.x * max * 1.25f)
        {
            gameObject.transform.position = new Vector2(WorldBorders.borders.x * min, gameObject.transform.position.y);
        }
        else if (gameObject.transform.position.x <= WorldBorders.borders.x * min * 1.25f)
        {
            gameObject.transform.position = new Vector2(WorldBorders.borders.x * max, gameObject.transform.position.y);
        }
    }

    public void checkBordersVertical(float min, float max)
    {
        // Vertical limits bounce instead of wrapping, pointing the heading back inward until the
        // next timed reroll.
        if (gameObject.transform.position.y <= WorldBorders.borders.y * min)
        {
            dirVert = Vector2.up;
        }
        else if (gameObject.transform.position.y >= WorldBorders.borders.y * max)
        {
            dirVert = Vector2.down;
        }
    }

 
    public void setHorizontalRandDir(ref Vector2 direction)
    {
        // The heading comes from facing, not from chance. The comparison is exact, so only a Y
        // rotation of exactly 180 degrees, as the spawner applies, gives Vector2.left.
        if(this.gameObject.transform.rotation.eulerAngles.y == 180)
            direction = Vector2.left;
        else
        {
            direction = Vector2.right;
        }
        
    }

    public void setVerticalRandDir(ref Vector2 direction)
    {
        // Integer Random.Range excludes the upper bound, so -1, 0 and 1 are equally likely. A
        // result of 0 makes the fish hold its depth.
        int _randDir = Random.Range(-1, 2);
        if (_randDir == -1) direction = Vector2.down;
        else if (_randDir == 0) direction = Vector2.zero;
        else if (_randDir == 1) direction = Vector2.up;
    }

    public void translation(Vector2 directionHorizontal, Vector2 directionVertical, float speedHorizontal, float speedVertical)
    {
        // World space matters here. A fish turned 180 degrees about Y has its local right pointing
        // left, so a self-space move would cancel the left heading.
        transform.Translate
        (
            directionVertical * speedVertical * Time.deltaTime, Space.World
        );
        transform.Translate
        (
            directionHorizontal * speedHorizontal * Time.deltaTime, Space.World
        );
    }
}
