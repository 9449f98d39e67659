/*
 * Runs the fishing rod as a state machine kept in the static rodState. A tap in the allowed band
 * while waiting hands control to Bear. thrown() aims the rope and hook from the skeleton's anchor
 * bone toward the tap, hookDown() lengthens the rope to the tap distance, and hookUp() shortens it
 * to zero and returns to Waiting. The rope's length is its localScale.y and its direction is the
 * static angle. Most fields are static so Bear, GameState and the fish code can read and set them
 * directly.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class FRod : MonoBehaviour
{
    public enum FRodStates
    {
        Waiting,
        Thrown,
        HookDown,
        Stop,
        ThrowToBucket,
        HookUp,
        FollowWhale
    }
    
    public SkeletonAnimation skeletonAnimation;
    public GameObject hook;
    public GameObject rope;
    public GameObject endNode;
    public Rigidbody2D hookRigidBody;
    public BoxCollider2D collider;
    public SpriteRenderer spriteRenderer;
    public Transform StarPosition;
    
    private Vector3 startPosition;
    private Vector3 targetPosition;
    public float fishingSpeed;
    /// <summary>
    /// Sign of the rope's growth: 1 lengthens it and -1 shortens it. Every scaleRope call sets it
    /// first, so the initial 0.15 is never used by the shown code.
    /// </summary>
    private float scaling = 0.15f;
    /// <summary>
    /// Rotation of rope and hook in degrees about z, and 0 while waiting. It is applied with
    /// relative Rotate calls, so code that resets the rod must rotate both objects by -angle before
    /// zeroing it, as hookUp and GameState.resetBearAndRod do.
    /// </summary>
    public static float angle;
    /// <summary>
    /// While false, the hook is invisible and its collider is forced off every frame. A finished
    /// retrieve then sends the bear to SetHook instead of Waiting.
    /// </summary>
    public static bool isHook = true;
    public static Vector2 anchorPosition;
    public static Vector2 hookPosition;
    public static Vector2 throwBonePosition;
    public static Vector3 tapPosition;
    private float distance;
    public static bool hasFish;
    public static int fishType;

    public static Vector3 uiStarPosition;
    
    public static FRodStates rodState;

    private void Start()
    {
        collider.enabled = false;
    }

    private void LateUpdate()
    {
        switch (rodState)
        {
            case FRodStates.Waiting:
                waiting();
            break;

            case FRodStates.Thrown:
                thrown();
            break;

            // The hook collider is only live while the hook is descending, and stays off when
            // fishType is Whale.
            case FRodStates.HookDown:
                hookDown();
                switch(fishType)
                {
                    case (int)SecondaryFishes.SceneSecondaryFishType.Whale:
                        collider.enabled = false;
                    break;
                    
                    default:
                        collider.enabled = true;
                    break;
                }
            break;
            
            case FRodStates.Stop:
                stop();
            break;

            case FRodStates.HookUp:
                collider.enabled = false;
                hookUp();
            break;
            
            case FRodStates.FollowWhale:
                followFish();
            break;
        }

        // A throw starts only on a click inside checkBorders' band, with the rod waiting, the
        // bear's animation at idle, the game unpaused and the Game screen shown. The tap is stored
        // here for thrown() to aim at.
        if (Input.GetMouseButtonDown(0) && checkBorders() && rodState == FRodStates.Waiting && Bear.bearAnimation.AnimationName == "idle" && !GameState.isPaused && GameState.uiState == GameState.UIStates.Game)
        {
            tapPosition = Input.mousePosition;
            Bear.bearState = Bear.bearStates.ThrowHook;
        }

        // This runs after the state switch, so while isHook is false it overrides the collider
        // that HookDown enabled. Color is a struct, so the alpha is changed on a copy and written
        // back.
        if(isHook == false)
        {
            collider.enabled = false;
            Color color = spriteRenderer.color;
            color.a = 0f;
            spriteRenderer.color = color;
        }
        else if(isHook == true)
        {
            Color color = spriteRenderer.color;
            color.a = 1f;
            spriteRenderer.color = color;
        }

        getThrowBone();
    }
    
    private void waiting()
    {
        setHookPosition();
    }

    private void thrown()
    {
        uiStarPosition = StarPosition.position;
        spriteRenderer.sortingOrder = 2;
        getTapDistance();

        // Rotations are relative, so the old angle is removed from the rope before the new one is
        // added.
        rope.transform.Rotate(0, 0, -angle);

        angle = getAngleToFish(Camera.main.ScreenToWorldPoint(tapPosition).x, Camera.main.ScreenToWorldPoint(tapPosition).y);
        
        hook.transform.Rotate(0, 0, angle);
        rope.transform.Rotate(0, 0, angle);

        // getTapDistance and getAngleToFish above read anchorPosition as last set here, which
        // Waiting refreshes every frame.
        setHookPosition();
        rodState = FRodStates.HookDown;
        C_Audio.f_PlayLoop(18);
    }

    /// <summary>
    /// Grows the rope by fishingSpeed units per second until its length passes distance, then
    /// switches to HookUp. With distance 7.5 and fishingSpeed 5 the descent takes about 1.5 s.
    /// </summary>
    private void hookDown()
    {
        if(rope.transform.localScale.y <= distance)
        {
            scaling = 1;
            scaleRope(distance, fishingSpeed, scaling);
            setHookPosition();
        }
        else
        {
            rodState = FRodStates.HookUp;
            Bear.bearState = Bear.bearStates.HookUp;
            C_Audio.f_PlayLoop(19);
        }
    }

    private void stop()
    {
        setHookPosition();
    }

    private void throwToBucket()
    {
        setHookPosition();
    }

    /// <summary>
    /// Shortens the rope until its length is no longer positive, then restores the rest pose. It
    /// unrotates hook and rope, zeroes angle and sets the length to exactly 0, because the last
    /// step can overshoot below it.
    /// </summary>
    private void hookUp()
    {
        if(rope.transform.localScale.y > 0)
        {
            scaling = -1;
            scaleRope(distance, fishingSpeed, scaling);
            setHookPosition();
        }
        else
        {
            C_Audio.f_StopLoop();
            
            hook.transform.Rotate(0, 0, -angle);
            rope.transform.Rotate(0, 0, -angle);

            angle = 0;
            
            rope.transform.localScale = new Vector2(1, 0);

            rodState = FRodStates.Waiting;
            Bear.bearState = Bear.bearStates.Waiting;
            
            if(isHook == false)
            {
                Bear.bearState = Bear.bearStates.SetHook;
            }
        }
    }

    private void getAnchor()
    {
        // Converts the bone's skeleton coordinates to world space using this object's scale and
        // position. For example, WorldX 2 with scale 0.5 and x 3 gives 4.
        anchorPosition = new Vector2(skeletonAnimation.skeleton.FindBone("anchor").WorldX * gameObject.transform.localScale.x + gameObject.transform.position.x, skeletonAnimation.skeleton.FindBone("anchor").WorldY * gameObject.transform.localScale.y + gameObject.transform.position.y);
    }

    private void getThrowBone()
    {
        throwBonePosition = new Vector2(skeletonAnimation.skeleton.FindBone("fish_bone").WorldX * gameObject.transform.localScale.x + gameObject.transform.position.x, skeletonAnimation.skeleton.FindBone("fish_bone").WorldY * gameObject.transform.localScale.y + gameObject.transform.position.y);
    }

    /// <summary>
    /// The hook rides the rope's end node while the rope has length, and sits on the anchor when
    /// the length is zero.
    /// </summary>
    private void setHookPosition()
    {
        getAnchor();
        
        rope.transform.position = new Vector3(anchorPosition.x, anchorPosition.y, 2f);

        if (rope.transform.localScale.y > 0)
        {
            hook.transform.position = endNode.transform.position;
            hookPosition = hook.transform.position;
        }
        else
        {
            hook.transform.position = anchorPosition;
            hookPosition = hook.transform.position;
        }
    }

    /// <summary>
    /// Returns degrees, with 0 for a point straight below the anchor. A point 3 below gives
    /// Atan2(3, 0) = 90, and 90 - 90 = 0. A point level and to the right gives Atan2(0, -d) = 180,
    /// which becomes 90.
    /// </summary>
    private float getAngleToFish(float pX, float pY)
    {
        return (float) toDegrees(Mathf.Atan2(anchorPosition.y - pY, anchorPosition.x - pX)) - 90;
    }
    
    public static double toDegrees(double angrad) 
    {
        return angrad * 180 / System.Math.PI;
    }

    private void getTapDistance()
    {
        // The tap is converted from screen to world coordinates before measuring. A tap 2 world
        // units from the anchor gives a distance of 7.5.
        distance = Vector2.Distance(Camera.main.ScreenToWorldPoint(tapPosition), anchorPosition) * 3.75f;
    }

    private void getFishDistance()
    {
        distance = Vector2.Distance(SecondaryFishes.fishPosition, anchorPosition) * 3.75f;
    }

    private void scaleRope(float dist, float speed, float scale)
    {
        rope.transform.localScale += new Vector3(0, scale * Time.deltaTime * speed, 0);
    }

    /// <summary>
    /// True only when the pointer's world y lies strictly between -0.875 and 0.375 times borders.y.
    /// With borders.y 8, that is between -7 and 3.
    /// </summary>
    private bool checkBorders()
    {
        if(Camera.main.ScreenToWorldPoint(Input.mousePosition).y > - WorldBorders.borders.y * 0.875f && Camera.main.ScreenToWorldPoint(Input.mousePosition).y < WorldBorders.borders.y * 0.375f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps the rope aimed at and stretched toward a moving fish; only the Shark, Whale and Turtle
    /// update the angle and distance, and other types keep the last values.
    /// </summary>
    private void followFish()
    {
        collider.enabled = false;
        hook.transform.Rotate(0, 0, -angle);
        rope.transform.Rotate(0, 0, -angle);
        
        if(fishType == (int)SecondaryFishes.SceneSecondaryFishType.Shark || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Whale || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Turtle)
        {
            angle = getAngleToFish(SecondaryFishes.fishPosition.x, SecondaryFishes.fishPosition.y);
        }
        
        hook.transform.Rotate(0, 0, angle);
        rope.transform.Rotate(0, 0, angle);

        setHookPosition();
        
        if(fishType == (int)SecondaryFishes.SceneSecondaryFishType.Shark || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Whale || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Turtle)
        {
            getFishDistance();
        }

        // Nothing stops the rope in this state, so its length steps past distance and back each
        // frame, staying within one step of it.
        if (rope.transform.localScale.y <= distance)
        {
            scaling = 1;
        }
        else
        {
            scaling = -1;
        }
        scaleRope(distance, fishingSpeed, scaling);
        
        if(fishType == (int)SecondaryFishes.SceneSecondaryFishType.Shark || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Whale || fishType == (int)SecondaryFishes.SceneSecondaryFishType.Turtle)
        {
            // Set after setHookPosition, so for these types the hook sits on the fish rather than
            // on the rope's end.
            hook.transform.position = SecondaryFishes.fishPosition;
        }
    }
}
