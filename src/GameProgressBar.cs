/*
 * Redraws the fish progress bar once each time GameState.isCounterUpdated is cleared during play,
 * and declares a win when the count reaches the target.
 */
using UnityEngine;

public class GameProgressBar : MonoBehaviour
{
    [SerializeField]
    private Transform mhTransform;
    [SerializeField]
    private Transform nodeTransform;
    [SerializeField]
    private Transform valueEdgeTransform;

    private void Update() {
        if(GameState.uiState == GameState.UIStates.Game && !GameState.isCounterUpdated)
        {
            updateProgress();
        }
    }

    private void updateProgress()
    {
        // Setting the flag first makes the redraw one-shot, so any code that changes fishesCurrent
        // must clear it again.
        GameState.isCounterUpdated = true;
        // The float cast avoids integer division; fishesMax must be nonzero, which
        // setLevelParameters ensures with at least 7.
        float progress = (float) GameState.fishesCurrent / GameState.fishesMax;
        // A full bar is 66.5 in x scale; 3 of 7 fish gives 28.5.
        mhTransform.localScale = new Vector3(progress * 66.5f, 1, 1);
        valueEdgeTransform.position = nodeTransform.position;
        if(GameState.fishesCurrent == GameState.fishesMax)
        {
            GameState.fishesCurrent = 0;
            GameState.uiState = GameState.UIStates.Win;
            Bear.bearState = Bear.bearStates.Happy;
        }
    }
}
