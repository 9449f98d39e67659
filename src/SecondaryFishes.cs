/*
 * Drives one secondary scene creature from free swimming through its reaction to the hook. Each
 * frame, Update calls move: a free creature bounces between border lines and re-rolls its vertical
 * heading on a timer, while a caught one follows a branch chosen by its type. OnTriggerEnter2D
 * starts the catch, writes the shared FRod and Bear state and picks that branch. Whale, Shark and
 * Turtle then run pullBear followed by decreaseSpeed, Diver runs getHit, and the other types ride
 * the hook until released. The static fields, FRod.hasFish and GameState.activeFishes are shared
 * with the rod, the bear and the other creatures.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class SecondaryFishes : MonoBehaviour, IMovement
{
    public enum SceneSecondaryFishType
    {
        /// <summary>
        /// On a catch these numeric values are cast to int and stored in FRod.fishType;
        /// decreaseSpeed later resets that field to 0, which no member uses.
        /// </summary>
        Shoe = 101,
        Shark = 102,
        Skat = 103,
        Jellyfish = 104,
        Whale = 105,
        Skat2 = 106,
        Octopus = 107,
        Diver = 108,
        Turtle = 109,
        Can1 = 110,
        Can2 = 111
    }

    public enum secondaryFishes
    {
        Swimming,
        isPulled,
        toInteract,
        isReleased
    }

    public SceneSecondaryFishType secondaryFishType;

    public float changeVertTimer;
    public float changeHorTimer;
    /// <summary>
    /// The border values are multiplied by WorldBorders.borders before the position is compared, so
    /// they act as scale factors of the world extent rather than as coordinates.
    /// </summary>
    public float minVertBorder;
    public float maxVertBorder;
    public float minHorBorder;
    public float maxHorBorder;
    public float vertMinSpeed;
    public float vertMaxSpeed;
    public float horMinSpeed;
    public float horMaxSpeed;
    /// <summary>
    /// Divides the current level in setVar, so it must be nonzero, or the speeds become infinite or
    /// NaN.
    /// </summary>
    public float speedPerLevelMultiplier;
    public Rigidbody2D rigidBody;

    private bool toChangeVert;
    private bool toChangeHor;
    private Vector2 dirVert;
    private Vector2 dirHor;
    public float speedVert;
    public float speedHor;
    private float vertTimer;
    private float horTimer;
    public SkeletonAnimation animation;
    /// <summary>
    /// Set by the hook trigger and cleared by waitAnimation or decreaseSpeed; while it is set, move
    /// skips free swimming.
    /// </summary>
    private bool isCatched;
    /// <summary>
    /// speedUp and isPulled make increaseSpeed and pullBear start only once per catch, because move
    /// reaches them on every frame.
    /// </summary>
    private bool speedUp;
    private bool isPulled;
    /// <summary>
    /// Offset from the hook at the moment of the catch, so small catches keep their place relative
    /// to the hook instead of snapping onto it.
    /// </summary>
    private float dX;
    private float dY;

    /// <summary>
    /// Shared across all instances; only the hooked Whale, Shark or Turtle writes here, so the line
    /// and the pull follow the creature that is caught.
    /// </summary>
    public static Vector3 fishPosition;
    /// <summary>
    /// Euler angles of the same creature; pullBear reads their Y value to point the bear.
    /// </summary>
    public static Vector3 fishRotation;

    private void Start()
    {
        // Rolls the starting speeds and headings from the inspector ranges before the first move.
        this.setVar(this.horMinSpeed, this.horMaxSpeed, this.vertMinSpeed, this.vertMaxSpeed);
    }

    private void Update()
    {
        this.move();

        // Only these three types publish their transform, and they do it after move has already
        // run this frame.
        if (this.isCatched && (this.secondaryFishType == SceneSecondaryFishType.Whale || this.secondaryFishType == SceneSecondaryFishType.Shark || this.secondaryFishType == SceneSecondaryFishType.Turtle))
        {
            this.getFishPositionDirection();
        }
    }

    /// <summary>
    /// Each speed is a random value from its range, scaled by 1 + level / speedPerLevelMultiplier;
    /// for example, a draw of 1.5 at level 5 with a multiplier of 10 gives 1.5 × 1.5 = 2.25. getHit
    /// also calls this to restore a diver whose speeds were zeroed.
    /// </summary>
    public void setVar(float HorizontalMinRange, float HorizontalMaxRange, float VerticalMinRange, float VerticalMaxRange)
    {
        //change speed
        this.speedHor = Random.Range(HorizontalMinRange, HorizontalMaxRange) * (1 + GameState.currentLevel / this.speedPerLevelMultiplier);
        this.speedVert = Random.Range(VerticalMinRange, VerticalMaxRange) * (1 + GameState.currentLevel / this.speedPerLevelMultiplier);
        this.setVerticalRandDir(ref this.dirVert);
        this.setHorizontalRandDir(ref this.dirHor);
        this.toChangeVert = false;
    }

    public void move()
    {
        if (!this.isCatched)
        {
            // The border checks run before the timed rolls, so a vertical roll on the same frame
            // can replace the heading a border has just forced.
            this.checkBordersVertical(minVertBorder, maxVertBorder);
            this.checkBordersHorizontal(minHorBorder, maxHorBorder);
            this.changeVerticalDir(this.toChangeVert);
            this.changeHorizontalDir(this.toChangeHor);
            this.translation(this.dirHor, this.dirVert, this.speedHor, this.speedVert);
        }
        else if (this.isCatched)
        {
            // Every type except these four rides along with the hook, Skat and Skat2 included, at
            // the offset taken in OnTriggerEnter2D.
            if (this.secondaryFishType != SceneSecondaryFishType.Whale && this.secondaryFishType != SceneSecondaryFishType.Shark && this.secondaryFishType != SceneSecondaryFishType.Diver && this.secondaryFishType != SceneSecondaryFishType.Turtle)
            {
                this.transform.position = new Vector3(FRod.hookPosition.x + this.dX, FRod.hookPosition.y + this.dY);
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Whale || this.secondaryFishType == SceneSecondaryFishType.Shark || this.secondaryFishType == SceneSecondaryFishType.Turtle)
            {
                if (!this.speedUp)
                {
                    this.increaseSpeed();
                }
                if (!this.isPulled)
                {
                    // pullBear sets isPulled on its first step, which runs before StartCoroutine
                    // returns, so the next frame does not start a second pull.
                    this.StartCoroutine("pullBear");
                }
            }

            // The release test looks at the bear's current animation name, not at this creature's
            // type; when the bear plays one of these clips, the creature is deactivated and the
            // rod is freed.
            if (Bear.bearAnimation.AnimationName == "jellyfish" || Bear.bearAnimation.AnimationName == "octopus" ||
                Bear.bearAnimation.AnimationName == "shoe" || Bear.bearAnimation.AnimationName == "can1" ||
                Bear.bearAnimation.AnimationName == "can2")
            {
                FRod.hasFish = false;
                this.gameObject.SetActive(false);
                // Keeps the count that SpawnFishes compares with its limit of 10 in step with the
                // creatures still in play.
                GameState.activeFishes--;
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Skat || this.secondaryFishType == SceneSecondaryFishType.Skat2)
            {
                // A new one-second wait starts on every frame while isCatched stays true; the
                // first one to finish clears the flag and returns the creature to free swimming.
                this.StartCoroutine(this.waitAnimation());
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Diver)
            {
                // getHit has already frozen the diver and freed the rod; this wait ends its catch
                // state one second later.
                this.StartCoroutine(this.waitAnimation());
            }
        }
    }

    /// <summary>
    /// Adds frame time and, once changeHorTimer seconds have passed, re-rolls the horizontal
    /// heading and restarts the count. The flag arrives by value, so only the timer carries state
    /// between frames.
    /// </summary>
    public void changeHorizontalDir(bool toChangeHorizontal)
    {
        if (!toChangeHorizontal)
        {
            horTimer += Time.deltaTime;
            if (horTimer >= this.changeHorTimer)
            {
                toChangeHorizontal = true;
            }
        }

        if (toChangeHorizontal)
        {
            this.setHorizontalRandDir(ref this.dirHor);
            toChangeHorizontal = false;
            horTimer = 0f;
        }
    }

    /// <summary>
    /// Uses the same timer scheme for the vertical heading; with a changeVertTimer of 2, each
    /// heading lasts about two seconds before setVerticalRandDir picks up, down or none again.
    /// </summary>
    public void changeVerticalDir(bool toChangeVertical)
    {
        //change dir vert
        if (toChangeVertical == false)
        {
            vertTimer += Time.deltaTime;
            if (vertTimer >= this.changeVertTimer)
            {
                toChangeVertical = true;
            }
        }

        if (toChangeVertical == true)
        {
            this.setVerticalRandDir(ref this.dirVert);
            toChangeVertical = false;
            vertTimer = 0f;
        }
    }

    /// <summary>
    /// Facing right at the left line and left at the right line reverses the travel, because
    /// translation moves along local right. For example, with borders.x of 10, min of -1 and max of
    /// 1, the creature turns at x ≤ -10 and at x ≥ 10.
    /// </summary>
    public void checkBordersHorizontal(float min, float max)
    {
        //check borders Hor
        if (this.gameObject.transform.position.x <= WorldBorders.borders.x * min)
        {
            this.gameObject.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
        else if (this.gameObject.transform.position.x >= WorldBorders.borders.x * max)
        {
            this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
    }

    /// <summary>
    /// Forces the heading away from the line that was crossed; unlike the horizontal case this
    /// changes dirVert, since a Y rotation does not flip local up.
    /// </summary>
    public void checkBordersVertical(float min, float max)
    {
        //check borders vert
        if (this.gameObject.transform.position.y <= WorldBorders.borders.y * min)
        {
            this.dirVert = Vector2.up;
        }
        else if (this.gameObject.transform.position.y >= WorldBorders.borders.y * max)
        {
            this.dirVert = Vector2.down;
        }
    }

    /// <summary>
    /// Translate runs in local space, where right is the way the fish faces under either Y
    /// rotation; left would swim it backwards.
    /// </summary>
    public void setHorizontalRandDir(ref Vector2 direction)
    {
        direction = Vector2.right;
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so -1, 0 and 1 are equally likely; 0
    /// leaves the creature moving only horizontally.
    /// </summary>
    public void setVerticalRandDir(ref Vector2 direction)
    {
        int number;
        number = Random.Range(-1, 2);
        if (number == -1)
        {
            direction = Vector2.down;
        }
        else if (number == 0)
        {
            direction = Vector2.zero;
        }
        else if (number == 1)
        {
            direction = Vector2.up;
        }
    }

    /// <summary>
    /// Both moves happen in the transform's local space, so directionHorizontal follows the facing
    /// set by checkBordersHorizontal; multiplying by frame time makes the speeds units per second.
    /// </summary>
    public void translation(Vector2 directionHorizontal, Vector2 directionVertical, float speedHorizontal,
                            float speedVertical)
    {
        this.transform.Translate(directionVertical * speedVertical * Time.deltaTime);
        this.transform.Translate(directionHorizontal * speedHorizontal * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Only one creature can be hooked at a time: the first to touch the hook sets
        // FRod.hasFish, and later contacts are ignored until that flag is cleared.
        if (coll.CompareTag("Hook") && !FRod.hasFish)
        {
            this.isCatched = true;
            FRod.hasFish = true;
            FRod.fishType = (int)this.secondaryFishType;
            this.dX = this.gameObject.transform.position.x - FRod.hookPosition.x;
            this.dY = this.gameObject.transform.position.y - FRod.hookPosition.y;
            if (this.secondaryFishType == SceneSecondaryFishType.Jellyfish || this.secondaryFishType == SceneSecondaryFishType.Shoe ||
                this.secondaryFishType == SceneSecondaryFishType.Octopus || this.secondaryFishType == SceneSecondaryFishType.Can1 ||
                this.secondaryFishType == SceneSecondaryFishType.Can2)
            {
                // For light catches the rod reels in at once and the bear takes the secondary pull
                // pose.
                FRod.rodState = FRod.FRodStates.HookUp;
                Bear.bearState = Bear.bearStates.SecondaryFishPull;
                this.animation.state.SetAnimation(0, "catch", true);
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Whale || this.secondaryFishType == SceneSecondaryFishType.Shark || this.secondaryFishType == SceneSecondaryFishType.Turtle)
            {
                // Large catches stop the rod and make the bear follow; move then speeds them up
                // and starts pullBear.
                FRod.rodState = FRod.FRodStates.Stop;
                Bear.bearState = Bear.bearStates.FollowFish;
                this.animation.state.SetAnimation(0, "catch", true);
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Skat || this.secondaryFishType == SceneSecondaryFishType.Skat2)
            {
                // The Skat types give the bear a shock and play no catch clip on the creature.
                FRod.rodState = FRod.FRodStates.Stop;
                Bear.bearState = Bear.bearStates.GetShocked;
            }
            else if (this.secondaryFishType == SceneSecondaryFishType.Diver)
            {
                FRod.rodState = FRod.FRodStates.HookUp;
                Bear.bearState = Bear.bearStates.Waiting;
                // Disabling the collider keeps the diver from triggering again while its cut clip
                // plays; getHit turns it back on.
                this.gameObject.GetComponent<Collider2D>().enabled = false; 
                this.StartCoroutine("getHit");
            }
        }
    }

    private void getFishPositionDirection()
    {
        // These statics keep the values of the last large creature caught until another one is
        // hooked.
        SecondaryFishes.fishPosition = this.transform.position;
        SecondaryFishes.fishRotation = this.transform.rotation.eulerAngles;
    }

    private IEnumerator waitAnimation()
    {
        yield return new WaitForSeconds(1);
        this.isCatched = false;
    }

    /// <summary>
    /// Multiplies both speeds by 2.5, and decreaseSpeed divides that back out, so a speed of 2 runs
    /// at 5 during the pull and returns to 2. It also switches the rod to follow the creature.
    /// </summary>
    private void increaseSpeed()
    {
        this.speedUp = true;
        FRod.hasFish = true;
        this.speedVert = this.speedVert * 2.5f;
        this.speedHor = this.speedHor * 2.5f;
        FRod.rodState = FRod.FRodStates.FollowWhale;
    }

    private IEnumerator pullBear()
    {
        this.isPulled = true;
        float timer = 0f;
        // The loop ends only after one second in total of frames on which Bear.comparePositions is
        // true; frames where it is false add nothing, so the pull has no fixed length.
        while (timer <= 1f)
        {
            this.checkBordersVertical(minVertBorder, minVertBorder);
            this.checkBordersHorizontal(minHorBorder, maxHorBorder);
            // Movement is horizontal only and stops outside ±1.25 × borders.x, the same x at which
            // SpawnFishes places new creatures; the border checks still run meanwhile.
            if (this.transform.position.x > -WorldBorders.borders.x * 1.25f)
            {
                if (this.transform.position.x < WorldBorders.borders.x * 1.25f)
                {
                    this.translation(this.dirHor, Vector2.zero, this.speedHor, this.speedVert);
                }
            }

            if (this.secondaryFishType == SceneSecondaryFishType.Whale || this.secondaryFishType == SceneSecondaryFishType.Shark || this.secondaryFishType == SceneSecondaryFishType.Turtle)
            {
                // Only an exact Y of 0 or 180 sets the bear's heading; any other value leaves the
                // previous direction in place.
                if (SecondaryFishes.fishRotation.y == 0f)
                {
                    Bear.bearDirection = Vector3.right;
                }
                else if (SecondaryFishes.fishRotation.y == 180f)
                {
                    Bear.bearDirection = Vector3.left;
                }
            }

            if (Bear.comparePositions())
            {
                timer += Time.deltaTime;
            }
            
            yield return null;
        }
        this.StartCoroutine("decreaseSpeed");
    }

    /// <summary>
    /// Frees the rod and the creature at once, then waits for the bear to reach Waiting before
    /// playing its "shark" clip and setting it to Idle; meanwhile the creature swims freely at its
    /// restored speed.
    /// </summary>
    private IEnumerator decreaseSpeed()
    {
        this.speedUp = false;
        this.isPulled = false;
        FRod.hasFish = false;
        this.isCatched = false;
        FRod.fishType = 0;
        Bear.bearDirection = Vector3.zero;
        this.speedVert = this.speedVert / 2.5f;
        this.speedHor = this.speedHor / 2.5f;
        FRod.rodState = FRod.FRodStates.HookUp;
        C_Audio.f_PlayLoop(18);
        yield return new WaitUntil(() => Bear.bearState == Bear.bearStates.Waiting);
        Bear.bearAnimation.state.SetAnimation(0, "shark", false);
        this.animation.state.SetAnimation(0, "swim", true);
        Bear.bearState = Bear.bearStates.Idle;
        yield return null;
    }

    private IEnumerator getHit()
    {
        // The track is kept so the wait below ends when this exact clip completes. Zero speeds
        // hold the diver in place, and FRod.hasFish is cleared so the rod is free during the clip.
        var track = this.animation.state.SetAnimation(0, "cut", false);
        C_Audio.f_Play(5);
        this.speedHor = 0f;
        this.speedVert = 0f;
        FRod.hasFish = false;
        yield return new Spine.Unity.WaitForSpineAnimationComplete(track);
        this.animation.state.SetAnimation(0, "swim", true);
        // Re-rolls speeds and headings, since both speeds were zeroed above.
        this.setVar(this.horMinSpeed, this.horMaxSpeed, this.vertMinSpeed, this.vertMaxSpeed);
        this.gameObject.GetComponent<Collider2D>().enabled = true;
    }
}
