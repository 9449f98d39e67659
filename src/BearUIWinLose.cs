/*
 * Shows the end-of-level panel. On enable it grows the panel in over one second, sets the second
 * music source's volume to 0, plays the lose or win clip and picks which buttons show, based on
 * GameState.uiState. A win also raises GameState.currentLevel (up to 25) and maxLevel, and writes
 * the current player's pair into the "gameData" save string. It then reloads GameState.gameData
 * from PlayerPrefs, so the copy in memory matches what was stored. Any other uiState only runs the
 * scale animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BearUIWinLose : MonoBehaviour
{
    public GameObject nextLevel;
    public GameObject replay;
    public GameObject rewardStar;

    void OnEnable()
    {
        StartCoroutine("scale");
        switch(GameState.uiState)
        {
            case GameState.UIStates.Lose:
                C_Audio.f_Music2Volume(0);
                C_Audio.f_Play(9);
                nextLevel.SetActive(false);
                replay.SetActive(true);
                rewardStar.SetActive(false);
                break;
            case GameState.UIStates.Win:
                C_Audio.f_Music2Volume(0);
                C_Audio.f_Play(10);
                // At level 25 only replay is offered, and the increment below stops there too,
                // since only levels 24 and under are raised.
                if (GameState.currentLevel == 25)
                {
                    nextLevel.SetActive(false);
                    replay.SetActive(true);
                }
                else
                {
                    nextLevel.SetActive(true);
                    replay.SetActive(false);
                }
                rewardStar.SetActive(true);
                if (GameState.currentLevel <= 24)
                {
                    GameState.currentLevel++;
                }
                if (GameState.currentLevel > GameState.maxLevel)
                {
                    GameState.maxLevel = GameState.currentLevel;
                }
                if (GameState.playerState == GameState.PlayerStates.BBear)
                {
                    print("Big");
                    // Save layout: "b" + two 3-digit numbers + "l" + two 3-digit numbers +
                    // "s0"/"s1". BBear writes its own pair and copies the other six digits from
                    // index 8.
                    PlayerPrefs.SetString("gameData", "b" + setStringToSave(GameState.currentLevel)  + setStringToSave(GameState.maxLevel) + "l" + GameState.gameData.Substring(8, 6) + setVolume(AudioListener.volume));
                }
                else if (GameState.playerState == GameState.PlayerStates.LBear)
                {
                    print("small");
                    // Mirror of the BBear write: it keeps the BBear digits at indices 1–6 and
                    // writes its own pair. For example, level 3 and max 5 with stored
                    // "b012015l001004s1" and a nonzero volume give "b012015l003005s1". Both
                    // branches need gameData to be at least 14 characters, or Substring throws.
                    PlayerPrefs.SetString("gameData", "b" + (GameState.gameData).Substring(1, 6) + "l" + setStringToSave(GameState.currentLevel) + setStringToSave(GameState.maxLevel) + setVolume(AudioListener.volume));
                }
                PlayerPrefs.Save();
                GameState.gameData = PlayerPrefs.GetString("gameData");
                break;
        }
    }

    IEnumerator scale()
    {
        float currentTime = 0.0f;
        float maxTime = 1.0f;
        Vector3 startScale = new Vector3(0.1f, 0.1f, 0.1f);
        Vector3 endScale = Vector3.one;
        while(currentTime <= maxTime)
        {
            gameObject.transform.localScale = Vector3.Lerp(startScale, endScale, currentTime / maxTime);
            currentTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Left-pads to three digits: 7 becomes "007", 42 becomes "042" and 125 stays "125". A value of
    /// 1000 or more yields four digits and shifts the fixed indices that the Substring calls read.
    /// </summary>
    string setStringToSave(int level)
    {
        if (level < 10)
        {
            return "00" + level;
        }
        else if (level >= 10 && level < 100)
        {
            return "0" + level;
        }
        else
            return level.ToString();
    }

    /// <summary>
    /// Any volume above 0 maps to "s1" and zero maps to "s0", so only on or off is kept, not the
    /// level.
    /// </summary>
    string setVolume(float volume)
    {
        if (volume > 0)
        {
            return "s1";
        }
        return "s0";
    }
}
