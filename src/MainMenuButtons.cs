/*
 * Handles taps on the main menu's five sprite buttons. On each left click the pointer is tested
 * against the colliders in a fixed order, and the first hit starts the Click coroutine for that
 * button. Click plays a short press animation, and only after it finishes does the button act. The
 * sound buttons change the global audio volume and swap the two sound icons; the other three call
 * YManager to rate, open the site or exit.
 */
using System.Collections;
using UnityEngine;

public class MainMenuButtons : MonoBehaviour
{
    public GameObject soundOn,
        soundOff,
        rateGame,
        dradetec,
        butQuit;

    public Collider2D colliderOn,
        colliderOff,
        colliderRate,
        colliderDradetec,
        colliderQuit;

    public GameObject controller;
    public AudioListener listener;

    private enum ButtonType
    {
        soundOn,
        soundOff,
        dradetec,
        rate,
        quit
    }

    private void Update()
    {
        // The screen point is converted through Camera.main because the colliders live in 2D world
        // space. If two colliders overlap, only the earliest one in this chain reacts.
        if (Input.GetMouseButtonDown(0))
        {
            if (
                colliderOn.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            )
            {
                StartCoroutine(Click(soundOn, ButtonType.soundOn));
            }
            else if (
                colliderOff.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            )
            {
                StartCoroutine(Click(soundOff, ButtonType.soundOff));
            }
            else if (
                colliderRate.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            )
            {
                StartCoroutine(Click(rateGame, ButtonType.rate));
            }
            else if (
                colliderDradetec.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            )
            {
                StartCoroutine(Click(dradetec, ButtonType.dradetec));
            }
            else if (
                colliderQuit.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition))
            )
            {
                StartCoroutine(Click(butQuit, ButtonType.quit));
            }
        }
    }

    private IEnumerator Click(GameObject _obj, ButtonType _butType)
    {
        // The button is squashed to 95% for 0.13 seconds of scaled time. It is then reset to
        // Vector3.one, not to whatever scale it had before.
        _obj.transform.localScale = new Vector3(0.95f, 0.95f, 1);
        yield return new WaitForSeconds(0.13f);
        _obj.transform.localScale = Vector3.one;

        if (_butType == ButtonType.soundOn)
        {
            // AudioListener.volume is global, so this silences all audio. The visible icon then
            // flips, so the next tap lands on the opposite button and reverses the change.
            AudioListener.volume = 0;
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else if (_butType == ButtonType.soundOff)
        {
            AudioListener.volume = 1;
            soundOff.SetActive(false);
            soundOn.SetActive(true);
        }
        else if (_butType == ButtonType.rate)
        {
            YManager.RateApp();
        }
        else if (_butType == ButtonType.dradetec)
        {
            YManager.OpenSite();
        }
        else if (_butType == ButtonType.quit)
        {
            YManager.AppTryExit();
        }
    }
}
