/*
 * Lets a tap on a star replay an earlier level. The level number is parsed from the object name
 * starting at character 11, and a valid tap sets GameState.currentLevel and fades to onNextScene,
 * which resets the bear and the rod and loads the level.
 */
using UnityEngine;

public class SelectStar : MonoBehaviour
{
    public GameObject controller;
    public CircleCollider2D collider;
    private bool isSelected;
    private int level;

    private void Start()
    {
        this.level = int.Parse(this.gameObject.name.Substring(11));
    }

    private void Update()
    {
        // Taken together, the two level tests admit only levels below maxLevel; the maxLevel star
        // is handled by SelectLevelBear.
        if (Input.GetMouseButtonUp(0) && this.collider.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            && !this.isSelected && this.level < GameState.maxLevel + 1 && this.level != GameState.maxLevel && !CameraSwipe.isBlocked
            && !CameraSwipe.isScrolling && CameraSwipe.dX <= 0.1f && !GameState.isAnyButtonPressed)
        {
            GameState.isAnyButtonPressed = true;
            this.isSelected = true;
            this.selectStar();
        }
    }

    private void selectStar()
    {
        C_Audio.f_Play(17);
        GameState.currentLevel = this.level;
        C_Fader.f_Start(this.gameObject, "onNextScene", 1);
        this.isSelected = false;
    }

    public void onNextScene(object _params)
    {
        this.controller.GetComponent<GameState>().resetBearAndRod();
        this.controller.GetComponent<GameState>().loadLevel();
    }
}
