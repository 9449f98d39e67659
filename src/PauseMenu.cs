/*
 * Runs the in-game pause, resume and back-to-menu buttons. When the mouse button is released, the
 * colliders are checked in the order menu, pause, play. Each check has its own state guard plus
 * the shared GameState.isAnyButtonPressed flag, which is set here so no other button starts
 * afterwards. Every action goes through the Click coroutine, started by name with the pressed
 * object. Click animates the press, then applies the state change chosen by identifying that
 * object.
 */
using System.Collections;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public GameObject controller;
    public GameObject playButton, mainMenuButton;
    public CircleCollider2D colliderPause, colliderPlay, colliderMenu;

    private void Update()
    {

        // The menu button reacts only while time is stopped, that is, while paused. An
        // interstitial is requested right after the return begins.
        if (Input.GetMouseButtonUp(0) && colliderMenu.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && Time.timeScale == 0 && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            toMainMenu();
            YManager.InterstitialShow();
        }
        else if (Input.GetMouseButtonUp(0) && colliderPause.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && GameState.uiState == GameState.UIStates.Game && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            pauseGame();
        }
        else if (Input.GetMouseButtonUp(0) && colliderPlay.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            resumeGame();
        }

    }

    private void toMainMenu()
    {
        object[] _params = new object[1] { mainMenuButton };
        // Time scale is restored before Click starts, because Click's WaitForSeconds run on scaled
        // time and would never finish at zero.
        Time.timeScale = 1;
        StartCoroutine("Click", _params);
    }

    private void resumeGame()
    {
        object[] _params = new object[1] { playButton };
        Time.timeScale = 1;
        StartCoroutine("Click", _params);


    }

    private void pauseGame()
    {
        // For the same reason, time is stopped only inside Click, after the press animation has
        // finished.
        object[] _params = new object[1] { gameObject };
        StartCoroutine("Click", _params);


    }

    /// <summary>
    /// C_Fader is handed this method by its name string in Click, so the name must match that
    /// string. The parameter is not used.
    /// </summary>
    public void returnSelectLevelMenu(object _params)
    {
        C_Audio.f_StopLoop();
        GameState.uiState = GameState.UIStates.SelectLevel;
        controller.GetComponent<GameState>().resetBearAndRod();
        controller.GetComponent<GameState>().loadSelectLevel();
    }

    IEnumerator Click(object[] param)
    {
        GameObject obj = (GameObject)param[0];
        Vector3 mainScale = obj.transform.localScale;
        // The squash and restore use the button's current scale, so buttons of any size get back
        // their exact scale.
        obj.transform.localScale = new Vector3(mainScale.x * 0.95f, mainScale.y * 0.95f, 1);
        yield return new WaitForSeconds(0.13f);
        obj.transform.localScale = mainScale;
        yield return new WaitForSeconds(0.1f);
        // this.gameObject is the pause button itself, as passed in by pauseGame.
        if (obj == this.gameObject)
        {
            C_Audio.f_SetVolumeLoop(0);
            C_Audio.f_Play(20);//Аудио паузы

            GameState.uiState = GameState.UIStates.Pause;
            GameState.isRunningTime = false;
            GameState.isPaused = true;
            Time.timeScale = 0;
            controller.GetComponent<GameState>().setUI();
        }
        else if (obj == playButton)
        {
            C_Audio.f_Play(20);//Button Sound
            C_Audio.f_SetVolumeLoop(0.5f);

            GameState.uiState = GameState.UIStates.Game;
            GameState.isPaused = false;
            controller.GetComponent<GameState>().setUI();
        }
        else if (obj == mainMenuButton)
        {
            
            C_Audio.f_StopLoop();
            C_Audio.f_SetVolumeLoop(0.5f);
            C_Audio.f_Play(20);//Button Sound

            GameState.isPaused = false;
            C_Fader.f_Start(gameObject, "returnSelectLevelMenu", 1);
            

        }
    }
}
