/*
 * Lets the player pick a bear on the main menu by clicking it. The object's tag decides which bear
 * is chosen, the bear plays its tap animation, and the fader then calls onNextScene to open level
 * select through the GameState on controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class MainMenuBears : MonoBehaviour
{
    public GameObject controller;
    public CircleCollider2D collider;
    public SkeletonAnimation skeletonAnimation;
    private Spine.TrackEntry trackEntry;

    public static bool isSelected;

    private void Update()
    {
        // isSelected and the shared button lock keep a second click from starting another
        // selection.
        if(Input.GetMouseButtonDown(0) && collider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && isSelected == false && GameState.isAnyButtonPressed == false)
        {
            GameState.isAnyButtonPressed = true;
            
            isSelected = true;
            StartCoroutine("selectBear");
        }
    }

    private IEnumerator selectBear()
    {
        C_Audio.f_Music1Volume(0.5f, true, false);
        yield return new WaitForSeconds(0.2f);
        if(gameObject.tag == "BBear")
        {
            GameState.playerState = GameState.PlayerStates.BBear;
            C_Audio.f_Play(11);
        }
        else if(gameObject.tag == "LBear")
        {
            GameState.playerState = GameState.PlayerStates.LBear;
            C_Audio.f_Play(12);
        }
        SelectLevelStars.isLevelUpdated = true;
        trackEntry = skeletonAnimation.state.SetAnimation(0, "tap", false);
        yield return new WaitForSpineAnimationComplete(trackEntry);
        trackEntry = skeletonAnimation.state.SetAnimation(0, "idle", true);
        C_Fader.f_Start(gameObject, "onNextScene", 1);
        
        // isSelected is cleared once the fade starts, but the click lock stays set until
        // loadSelectLevel clears it.
        isSelected = false;
        yield return null;
    }

    public void onNextScene(object _params)
    {
        controller.GetComponent<GameState>().loadSelectLevel();
    }
}
