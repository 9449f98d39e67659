/*
 * Drives one fish. Each LateUpdate it swims at level-scaled speeds: horizontally by its y facing,
 * vertically in a random direction it picks again on a timer, turning at a vertical band and
 * disabling itself past the horizontal borders. Touching the hook while FRod has no fish marks it
 * caught, and it then follows the hook at a fixed offset while the bear animation contains
 * "pull_". On "catch" it plays a sound and flies itself to the throw bone and its star to the UI.
 * Finally it is counted in GameState.fishesCurrent and disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

public class Fish : MonoBehaviour, IMovement
{
    public enum fishesState
    {
        Swimming,
        isPulled,
        toBucket,
        inBucket
    }

    public enum SceneFishType
    {
        /// <summary>
        /// Numbering starts at 1, and the cast value goes to FRod.fishType: Small1–Small4 are 1–4,
        /// Medium 5–8, Big 9–12 and Huge1–Huge8 are 13–20.
        /// </summary>
        Small1 = 1, Small2, Small3, Small4,
        Medium1, Medium2, Medium3, Medium4,
        Big1, Big2, Big3, Big4,
        Huge1, Huge2, Huge3, Huge4, Huge5, Huge6, Huge7, Huge8
    }

    public SceneFishType fishType;

    public float changeVertTimer;
    public float changeHorTimer;

    public float minVertBorder;
    public float maxVertBorder;
    public float minHorBorder;
    public float maxHorBorder;
    public float vertMinSpeed;
    public float vertMaxSpeed;
    public float horMinSpeed;
    public float horMaxSpeed;

    public int speedPerLevelMultiplier;

    public Rigidbody2D rigidBody;

    private bool isAlive;
    private bool toChangeVert;
    private bool toChangeHor;
    private Vector2 dirVert;
    private Vector2 dirHor;
    public float speedVert;
    public float speedHor;
    private float vertTimer;
    private float horTimer;

    public SkeletonAnimation animation;
    public SpriteRenderer starSprite;
    public GameObject star;
    private float dX;
    private float dY;
    private bool isCatched;
    private bool fishFly;
    private bool isChangedScaleRotation;


    void Start()
    {
        setVar(horMinSpeed, horMaxSpeed, vertMinSpeed, vertMaxSpeed);
    }

    void LateUpdate()
    {
        move();
    }

    public void setVar(float HorizontalMinRange, float HorizontalMaxRange, float VerticalMinRange, float VerticalMaxRange)
    {
        // This is integer division: at level 7 with a multiplier of 5 the factor is 1 + 1 = 2, and
        // it only grows at each full multiple. A multiplier of 0 throws DivideByZeroException.
        speedHor = UnityEngine.Random.Range(HorizontalMinRange, HorizontalMaxRange) * (1 + (GameState.currentLevel / speedPerLevelMultiplier));
        speedVert = UnityEngine.Random.Range(VerticalMinRange, VerticalMaxRange) * (1 + (GameState.currentLevel / speedPerLevelMultiplier));
        setHorizontalRandDir(ref dirHor);
        setVerticalRandDir(ref dirVert);
        isAlive = true;
        toChangeVert = false;
    }

    public void move()
    {
        if (!isCatched)
        {
            checkBordersHorizontal(minHorBorder, maxHorBorder);
            checkBordersVertical(minVertBorder, maxVertBorder);
            changeVerticalDir(toChangeVert);
            translation(dirHor, dirVert, speedHor, speedVert);
        }
        else
        if (isCatched)
        {
            // Uses the offset saved on contact, so the fish stays where the hook grabbed it. If
            // the animation is neither a pull nor "catch", the fish holds its last position.
            if (Bear.bearAnimation.AnimationName.Contains("pull_"))
            {
                transform.position = new Vector3(FRod.hookPosition.x + dX, FRod.hookPosition.y + dY);
            }
            else
            {
                // StartCoroutine runs changeScaleRotation up to its first yield at once, which
                // sets isChangedScaleRotation before the next frame, so the sound and both
                // coroutines start only once.
                if (Bear.bearAnimation.AnimationName == "catch" && !isChangedScaleRotation)
                {
                    C_Audio.f_Play(6);
                    StartCoroutine("changeScaleRotation");
                    StartCoroutine("throwStar");
                }
            }
        }
    }

    public void changeHorizontalDir(bool toChangeHorizontal)
    {
        if (!toChangeHorizontal)
        {
            horTimer += Time.deltaTime;
            if (horTimer >= changeHorTimer)
            {
                toChangeHorizontal = true;
            }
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
        // move() passes toChangeVert, which setVar leaves false, so the change comes from the
        // timer: with changeVertTimer at 2, a new random direction is chosen about every 2 s.
        if (!toChangeVertical)
        {
            vertTimer += Time.deltaTime;
            if (vertTimer >= changeVertTimer)
            {
                toChangeVertical = true;
            }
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
        // Thresholds sit 25% beyond the borders. With borders.x 4, max 1 and min -1, the fish is
        // disabled past x 5 or -5 and parked at -4 or 4. The Vector2 assignment also sets z to 0.
        if (gameObject.transform.position.x >= WorldBorders.borders.x * max * 1.25f)
        {
            gameObject.transform.position = new Vector2(WorldBorders.borders.x * min, gameObject.transform.position.y);
            gameObject.SetActive(false);
            GameState.activeFishes--;
        }
        else
            if (gameObject.transform.position.x <= WorldBorders.borders.x * min * 1.25f)
        {
            gameObject.transform.position = new Vector2(WorldBorders.borders.x * max, gameObject.transform.position.y);
            gameObject.SetActive(false);
            GameState.activeFishes--;
        }
    }

    public void checkBordersVertical(float min, float max)
    {
        // This overrides the random pick at the band edges, but changeVerticalDir runs after it in
        // move() and can replace it in the frame its timer fires.
        if (gameObject.transform.position.y <= WorldBorders.borders.y * min)
        {
            dirVert = Vector2.up;
        }
        else
            if (gameObject.transform.position.y >= WorldBorders.borders.y * max)
        {
            dirVert = Vector2.down;
        }
    }

    public void setHorizontalRandDir(ref Vector2 direction)
    {
        // Not random: the direction follows the facing, left only for a y angle of exactly 180 and
        // right otherwise.
        if (gameObject.transform.rotation.eulerAngles.y == 180)
        {
            direction = Vector2.left;
        }
        else
        {
            direction = Vector2.right;
        }
    }

    public void setVerticalRandDir(ref Vector2 direction)
    {
        // The int Range excludes its maximum, so -1, 0 and 1 each come up one time in three, and 0
        // means no vertical motion.
        int randNumber = UnityEngine.Random.Range(-1, 2);
        if (randNumber == -1)
        {
            direction = Vector2.down;
        }
        else
            if (randNumber == 0)
        {
            direction = Vector2.zero;
        }
        else
            if (randNumber == 1)
        {
            direction = Vector2.up;
        }
    }

    public void translation(Vector2 directionHorizontal, Vector2 directionVertical, float speedHorizontal, float speedVertical)
    {
        // The horizontal step uses Space.World, since the direction already follows the facing and
        // a fish turned 180 on y would otherwise swim backwards.
        transform.Translate(directionVertical * speedVertical * Time.deltaTime);
        transform.Translate(directionHorizontal * speedHorizontal * Time.deltaTime, Space.World);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Hook"))
        {
            // The first fish to touch the hook sets FRod.hasFish, so later fish pass through
            // uncaught.
            if (!FRod.hasFish)
            {
                isCatched = true;
                FRod.rodState = FRod.FRodStates.HookUp;
                C_Audio.f_PlayLoop(19);
                FRod.hasFish = true;
                FRod.fishType = (int)fishType;
                dX = gameObject.transform.position.x - FRod.hookPosition.x;
                dY = gameObject.transform.position.y - FRod.hookPosition.y;
                Bear.bearState = Bear.bearStates.SmallFishPull;
                animation.state.SetAnimation(0, "catch", true);
            }
        }
    }

    IEnumerator changeScaleRotation()
    {
        isChangedScaleRotation = true;
        bool isResetedParam = false;
        Quaternion startRotation = transform.localRotation;
        Quaternion endRotation = Quaternion.Euler(0, startRotation.eulerAngles.y, 180);
        Vector3 startScale = transform.localScale;
        Vector3 endScale = new Vector3(startScale.x * 0.5f, startScale.y * 0.5f, startScale.z);
        float currentTime = 0.0f;
        float maxTime = 0.63f;
        float zPos = transform.position.z;
        while (currentTime <= maxTime)
        {
            // Halfway through, at 0.315 s, the offset is zeroed so the fish snaps onto the throw
            // bone, z moves to 10, and the fish drops to sorting order 2 of the Default layer.
            if (!isResetedParam && currentTime >= maxTime / 2)
            {
                isResetedParam = true;
                dX = 0;
                dY = 0;
                zPos = 10;
                gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Default";
                gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
            }
            transform.localScale = Vector3.Lerp(startScale, endScale, currentTime / maxTime);
            transform.localRotation = Quaternion.Lerp(startRotation, endRotation, currentTime / maxTime);
            transform.position = new Vector3(FRod.throwBonePosition.x + dX, FRod.throwBonePosition.y + dY, zPos);
            currentTime += Time.deltaTime;
            yield return null;
        }
        // After the 0.63 s arc the catch is counted, the renderer returns to the Timed layer, and
        // turnOff hides the fish about a second later.
        C_Audio.f_Play(3);
        GameState.fishesCurrent++;
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = "Timed";
        gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
        StartCoroutine("turnOff");
    }

    IEnumerator throwStar()
    {
        star.SetActive(true);
        Vector3 starFromPosition = transform.position;
        Vector3 starToPosition = FRod.uiStarPosition;
        Vector3 startScale = star.transform.localScale;
        Vector3 endScale = new Vector3(startScale.x * 0.75f, startScale.y * 0.75f, startScale.z);
        Quaternion startRotation = transform.rotation;
        // The target z is -180 for a fish facing y 180 and 180 otherwise, via setStarRotation.
        Quaternion endRotation = Quaternion.Euler(startRotation.eulerAngles.x, startRotation.eulerAngles.y, setStarRotation(transform.rotation.eulerAngles.y));
        float currentTime = 0.0f;
        float maxTime = 1f;
        while (currentTime <= maxTime)
        {
            star.transform.localScale = Vector3.Lerp(startScale, endScale, currentTime / maxTime);
            star.transform.position = Vector3.Lerp(starFromPosition, starToPosition, currentTime / maxTime);
            star.transform.localRotation = Quaternion.Lerp(startRotation, endRotation, currentTime / maxTime);
            currentTime += Time.deltaTime;
            yield return null;
        }
        // Resets GameState.isCounterUpdated only once the star arrives, about 1 s after the catch
        // starts.
        GameState.isCounterUpdated = false;
        star.SetActive(false);
    }

    float setStarRotation(float yRotation)
    {
        if (yRotation == 180)
        {
            return -180;
        }
        return 180;
    }

    IEnumerator turnOff()
    {
        float currentTime = 0.0f;
        float maxTime = 1;
        while (currentTime <= maxTime)
        {
            currentTime += Time.deltaTime;
            yield return null;
        }
        // Disables the collider and the object, and lowers activeFishes just as a border exit
        // does.
        gameObject.GetComponent<Collider2D>().enabled = false;
        gameObject.SetActive(false);
        GameState.activeFishes--;
    }
}
