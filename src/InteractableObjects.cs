/*
 * Makes a scenery object react to a tap with a Spine animation and usually a sound. A tap counts
 * only on release inside the collider, while the object is not already animating, CameraSwipe.dX
 * is below 0.1 and no button is being handled. On the level select screen, the static sounds list
 * counts running tap animations, so the menu music stays lowered while any play and returns to
 * full when the last ends. GameState clears the list on screen loads. In the game screen, taps
 * animate and play a fixed sound without touching the music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class InteractableObjects : MonoBehaviour
{
    public enum ObjectType
    {
        Crab,
        Shell,
        TurtlePalms,
        WindPalms,
        Ship,
        Monument,
        Volcano,
        Star
    }

    public SkeletonAnimation animation;
    public Collider2D collider;
    private TrackEntry trackEntry;
    public ObjectType objType;
    
    private bool isTapped;

    /// <summary>
    /// Holds one entry per running non-crab tap on the select screen; only the count matters, since
    /// every entry is 1.
    /// </summary>
    public static List<int> sounds = new List<int>();

    /// <summary>
    /// Clears the tap flag and resets the animation whenever the object is disabled, so it accepts
    /// taps again when re-enabled. Crabs return to walk, and all other types to idle.
    /// </summary>
    private void OnDisable() {
        isTapped = false;
        animation.skeleton.SetToSetupPose();
        if(objType == ObjectType.Crab)
        {
            animation.state.SetAnimation(0, "walk", true);
        }
        else
        {
            animation.state.SetAnimation(0, "idle", true);
        }
    }

    private void Start()
    {
        collider = this.gameObject.GetComponent<Collider2D>();
    }

    private void Update()
    {
        if(Input.GetMouseButtonUp(0) && collider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
        && isTapped == false && CameraSwipe.dX < 0.1f && GameState.isAnyButtonPressed == false)
        {
            isTapped = true;
            StartCoroutine("tapped");
        }
    }

    /// <summary>
    /// Only SelectLevel and Game are handled. In any other state the coroutine ends at once and
    /// isTapped stays true until OnDisable resets it.
    /// </summary>
    private IEnumerator tapped()
    {
        switch (GameState.uiState)
        {
            case GameState.UIStates.SelectLevel:
                // Only the first concurrent tap lowers the music, so overlapping taps don't lower
                // it twice.
                if(sounds.Count == 0)
                {
                    C_Audio.f_Music1Volume(0.5f, true, false);
                }
                switch (objType)
                {
                    // Covers every non-crab type, but only five have a sound, so Shell and Star
                    // animate silently.
                    default:
                        trackEntry = animation.state.SetAnimation(0, "tap", false);
                        sounds.Add(1);
                        switch (objType)
                        {
                            case ObjectType.Monument:
                                C_Audio.f_Play(22);
                            break;
                            
                            case ObjectType.Ship:
                                C_Audio.f_Play(23);
                            break;

                            case ObjectType.TurtlePalms:
                                C_Audio.f_Play(24);
                            break;

                            case ObjectType.WindPalms:
                                C_Audio.f_Play(25);
                            break;

                            case ObjectType.Volcano:
                                C_Audio.f_Play(26);
                            break;
                        }
                        yield return new WaitForSpineAnimationComplete(trackEntry);
                        isTapped = false;
                        trackEntry = animation.state.SetAnimation(0, "idle", true);
                        // Remove deletes a single entry of 1, so music returns to full only when
                        // the last overlapping tap finishes.
                        sounds.Remove(1);
                        if(sounds.Count == 0)
                        {
                            C_Audio.f_Music1Volume(1f, true, true);
                        }
                        yield return null;
                    break;
                    
                    // The crab plays its cut animation without joining the sounds count, then sets
                    // the music back to full.
                    case ObjectType.Crab:
                        trackEntry = animation.state.SetAnimation(0, "cut", false);
                        C_Audio.f_Play(27);
                        yield return new WaitForSpineAnimationComplete(trackEntry);
                        isTapped = false;
                        trackEntry = animation.state.SetAnimation(0, "walk", true);
                        C_Audio.f_Music1Volume(1f, true, true);
                        yield return null;
                    break;
                }
            break;

            case GameState.UIStates.Game:
                trackEntry = animation.state.SetAnimation(0, "tap", false);
                C_Audio.f_Play(16);
                yield return new WaitForSpineAnimationComplete(trackEntry);
                isTapped = false;
                trackEntry = animation.state.SetAnimation(0, "idle", true);
                yield return null;
            break;
        }
    }
}
