/*
 * When the hook touches this object while FRod.rodState is HookDown, it plays the "cut" Spine
 * animation once and clears FRod.isHook. After waiting for that animation to finish, it loops
 * "swim" and sets the rod to HookUp.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;

public class CutRope : MonoBehaviour
{
    public SkeletonAnimation skeleton;
    private TrackEntry animation;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Hook"))
        {
            if (FRod.rodState == FRod.FRodStates.HookDown)
            {
                StartCoroutine("cutRope");
            }
        }
    }

    IEnumerator cutRope()
    {
        animation = skeleton.state.SetAnimation(0, "cut", false);
        FRod.isHook = false;
        yield return new WaitForSpineAnimationComplete(animation);
        animation = skeleton.state.SetAnimation(0, "swim", true);
        FRod.rodState = FRod.FRodStates.HookUp;
    }
}
