/*
 * Handles the three buttons on the level-end screen. A click inside a button's circle collider,
 * when no other button is being handled, shows an interstitial, sets the shared
 * GameState.isAnyButtonPressed lock and starts the Click coroutine with that button. Click plays a
 * short press animation, sets music volume and the next UI state, and then has C_Fader call
 * onNextScene or replayScene by name. Those callbacks stop the looping sound, reset the bear and
 * rod and load a screen through the GameState component on controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameResult : MonoBehaviour
{
    public GameObject controller;
    public GameObject nextLevelButton;
    public GameObject replayButton;
    public GameObject mainMenuButton;
    public CircleCollider2D colliderNextLevel;
    public CircleCollider2D colliderReplay;
    public CircleCollider2D colliderMenu;

    private void Update()
    {
        // The else-if chain handles at most one button per click, checking the menu button first.
        // The lock set here is cleared again by GameState's load methods and by setUI.
        if (Input.GetMouseButtonDown(0) && colliderMenu.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
        && !GameState.isAnyButtonPressed)
        {
            YManager.InterstitialShow();
            GameState.isAnyButtonPressed = true;
            toMainMenu();
        } else if
        (Input.GetMouseButtonDown(0) && colliderReplay.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
        && !GameState.isAnyButtonPressed) {
            YManager.InterstitialShow();
            GameState.isAnyButtonPressed = true;
            replay();
        } else if
        (Input.GetMouseButtonDown(0) && colliderNextLevel.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
        && !GameState.isAnyButtonPressed) {
            YManager.InterstitialShow();
            GameState.isAnyButtonPressed = true;
            goNextLevel();
        }

    }
    private void toMainMenu()
    {
        object[] objs = new object[] { mainMenuButton};
        // The string overload of StartCoroutine passes one argument, so the button travels wrapped
        // in an object array.
        StartCoroutine("Click", objs);
    }

    private void replay()
    {
        object[] objs = new object[] { replayButton };
        StartCoroutine("Click", objs);
    }

    private void goNextLevel()
    {
        object[] objs = new object[] { nextLevelButton };
        StartCoroutine("Click", objs);
    }

    public void onNextScene(object _params)
    {
        C_Audio.f_StopLoop();
        controller.GetComponent<GameState>().resetBearAndRod();
        controller.GetComponent<GameState>().loadSelectLevel();
    }

    public void replayScene(object _params)
    {
        C_Audio.f_StopLoop();
        controller.GetComponent<GameState>().resetBearAndRod();
        controller.GetComponent<GameState>().loadLevel();
    }


    public void returnMainMenu(object _params)
    {
        C_Audio.f_StopLoop();
        controller.GetComponent<GameState>().resetBearAndRod();
        controller.GetComponent<GameState>().loadMainMenu();
    }

    /// <summary>
    /// Shrinks the button to 95% for 0.13 s, restores it and waits another 0.1 s, so the press
    /// shows before the fade begins.
    /// </summary>
    private IEnumerator Click(object[] param)
    {
        GameObject obj = (GameObject)param[0];
        obj.transform.localScale = new Vector3(0.95f, 0.95f, 1);
        yield return new WaitForSeconds(0.13f);
        obj.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(0.1f);

        // The menu button also leads to level select through onNextScene, with time scale restored
        // to 1. It sets SelectLevelBear.updateBear when currentLevel equals maxLevel.
        if(obj == mainMenuButton)
        {
            C_Audio.f_Play(20);
            C_Audio.f_Music2Volume(1f);
            Time.timeScale = 1f;
            GameState.uiState = GameState.UIStates.SelectLevel;
            if(GameState.maxLevel == GameState.currentLevel)
            {
                SelectLevelBear.updateBear = true;
            }
            C_Fader.f_Start(gameObject, "onNextScene", 1);
        }
        else if(obj == nextLevelButton)
        {
            C_Audio.f_Music2Volume(0.25f);
            C_Audio.f_Play(20);
            if(GameState.maxLevel == GameState.currentLevel)
            {
                SelectLevelBear.isMoving = true;
            }
            GameState.uiState = GameState.UIStates.SelectLevel;
            C_Fader.f_Start(gameObject, "onNextScene", 1);
        }
        else if(obj == replayButton)
        {
            C_Audio.f_Music2Volume(0.25f);
            C_Audio.f_Play(20);
            C_Fader.f_Start(gameObject, "replayScene", 1);
        }
    }
}
