/*
 * Leaves the level selection screen for the main menu when the return button is tapped. The tap is
 * ignored while the selection bear is moving, while return is blocked, or while another button is
 * in progress. The press animation and the fade start together; the fader is given the name
 * onNextScene, which asks GameState to load the main menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnButton : MonoBehaviour
{
    public GameObject controller;
    
    public GameObject returnButton;
    public CircleCollider2D colliderReturn;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && colliderReturn.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && !SelectLevelBear.isMoving && !SelectLevelBear.isBlockedReturn && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            toMainMenu();
        }
    }


    private void toMainMenu()
    {
       

        object[] _params = new object[1] { returnButton };
        StartCoroutine("Click", _params);
        

        C_Audio.f_Play(20);//Button Sound
        // Time scale is reset here so that Click's scaled-time wait can complete.
        Time.timeScale = 1;
        GameState.isPaused = false;
        C_Fader.f_Start(this.gameObject, "onNextScene", 1);
    }


    public void onNextScene(object _params)
    {//Запустили переход в меню
        controller.GetComponent<GameState>().loadMainMenu();
    }

    IEnumerator Click(object[] param)
    {
        GameObject obj = (GameObject)param[0];
        obj.transform.localScale = new Vector3(0.95f, 0.95f, 1);
        yield return new WaitForSeconds(0.13f);
        obj.transform.localScale = Vector3.one;
    }
}
