using UnityEngine;

public class GameTimeBar : MonoBehaviour
{
    public GameObject controller;
    [SerializeField]
    private Transform mhTransform;

    /// <summary>
    /// Counts the level's time only while the game runs, so pause and the level-end screens stop
    /// it; when the time is used up the level is lost.
    /// </summary>
    private void Update() {
        if(GameState.uiState == GameState.UIStates.Game)
        {
            GameState.isRunningTime = true;
            GameState.gameTime += Time.deltaTime;
            // The fill's x scale is the share of the level's time that is left.
            mhTransform.localScale = new Vector3(Mathf.Clamp01(1 - GameState.gameTime / GameState.maxGameTime), 1, 1);
            if(GameState.gameTime >= GameState.maxGameTime)
            {
                GameState.uiState = GameState.UIStates.Lose;
                controller.GetComponent<GameState>().setUI();
            }
        }
    }
}
