/*
 * Moves a crab around the bottom area. Start draws its speeds, picks random headings and places it
 * at x 0 on the lower limit. Each Update it bounces off the configured borders, rerolls both
 * headings on separate timers and then translates. When a collider tagged Hook enters its trigger,
 * it plays the cut animation and sound, goes back to walking, and clears FRod.isHook.
 */
using UnityEngine;

public class SandFishes : MonoBehaviour, IMovement
{
    public sceneSandFishesType sandFishType;

    public enum sceneSandFishesType
    {

        Crab
    }

    public float changeVertTimer, changeHorTimer, minVertBorder, maxVertBorder;
    public float minHorBorder, maxHorBorder, vertMinSpeed, vertMaxSpeed, horMinSpeed, horMaxSpeed;
    public float speedPerLevelMultiplier;
    public Rigidbody2D rigidBody;

    bool toChangeVert, toChangeHor;
    Vector2 dirVert, dirHor;
    float speedVert, speedHor;
    float vertTimer, horTimer;

    public Spine.Unity.SkeletonAnimation animation;
    public enum sandFishes
    {
        Swimming,
        toInteract
    };

    private void Start()
    {
        setVar(horMinSpeed, horMaxSpeed, vertMinSpeed, vertMaxSpeed);
    }
    private void Update()
    {
        move();
    }

    public void move()
    {
        checkBordersHorizontal(minHorBorder, maxHorBorder);
        checkBordersVertical(minVertBorder, maxVertBorder);
        changeHorizontalDir(toChangeHor);
        changeVerticalDir(toChangeVert);
        translation(dirHor, dirVert, speedHor, speedVert);
    }

    public void setVar
    (
        float HorizontalMinRange,
        float HorizontalMaxRange,
        float VerticalMinRange,
        float VerticalMaxRange
    )
    {
        // Speed grows with the level by a factor of 1 plus currentLevel divided by
        // speedPerLevelMultiplier. At level 4 with a multiplier of 8, the crab moves 1.5 times
        // faster. The multiplier must not be zero.
        speedHor =  Random.Range(HorizontalMinRange, HorizontalMaxRange) * (1 + GameState.currentLevel / speedPerLevelMultiplier);
        speedVert =  Random.Range(VerticalMinRange, VerticalMaxRange) * (1 + GameState.currentLevel / speedPerLevelMultiplier);
        setHorizontalRandDir(ref dirHor);
        setVerticalRandDir(ref dirVert);
        // This replaces any placement from the scene: the crab starts at the centre in x, on its
        // lower vertical limit.
        gameObject.transform.position = new Vector3(0, WorldBorders.borders.y * minVertBorder ,0);
    }

    public void changeHorizontalDir(bool toChangeHorizontal)
    {
        if (!toChangeHorizontal)
        {
            // Each heading is rerolled on its own timer, and either result can be zero, so the
            // crab may pause or move along only one axis.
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
        // Both axes bounce here: reaching a limit turns that heading back inward.
        if (gameObject.transform.position.x >= WorldBorders.borders.x * max)
        {
            dirHor = Vector2.left;
        }
        else if (gameObject.transform.position.x <= WorldBorders.borders.x * min)
        {
            dirHor = Vector2.right;
        }
        
    }

    public void checkBordersVertical(float min, float max)
    {
        if (gameObject.transform.position.y >= WorldBorders.borders.y * max)
        {
            dirVert = Vector2.down;
        }
        else if (gameObject.transform.position.y <= WorldBorders.borders.y * min)
        {
            dirVert = Vector2.up;
        }
        
    }


    public void setHorizontalRandDir(ref Vector2 direction)
    {
        // Random.Range(-1, 2) excludes 2, so left, still and right are equally likely.
        int _randDir = Random.Range(-1, 2);
       
        if (_randDir == -1) direction = Vector2.left;
        else if (_randDir == 0) direction = Vector2.zero;
        else if (_randDir == 1) direction = Vector2.right;
    }

    public void setVerticalRandDir(ref Vector2 direction)
    {
        int _randDir = Random.Range(-1, 2);

        if (_randDir == -1) direction = Vector2.down;
        else if (_randDir == 0) direction = Vector2.zero;
        else if (_randDir == 1) direction = Vector2.up;
    }

    public void translation(Vector2 directionHorizontal, Vector2 directionVertical, float speedHorizontal, float speedVertical)
    {
        // Movement is in self space; this code never rotates the crab.
        transform.Translate(directionVertical * speedVertical * Time.deltaTime);
        transform.Translate(directionHorizontal * speedHorizontal * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Hook"))
        {
            // The cut clip plays once on track 0, and the looping walk is queued behind it with no
            // delay, so walking resumes when cut ends.
            animation.state.SetAnimation(0, "cut", false);
            C_Audio.f_Play(21);//краб
            animation.state.AddAnimation(0, "walk", true, 0f);
            FRod.isHook = false;
        }
    }

    
}
