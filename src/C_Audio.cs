/*
 * Central static audio player. f_Init must run first: it caches four scene AudioSources found by
 * object name and loads 28 clips from Resources/Audio into mmp_clip, whose indices f_Play and
 * f_PlayLoop take. One-shot effects go to au_sound and a single replaceable clip to au_soundLoop.
 * Two music sources are faded or crossfaded by coroutines that run on the instance stored in
 * mc_this. Every static method reads these static fields, so calling any of them before f_Init
 * fails with a null reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class C_Audio : MonoBehaviour
{
  /// <summary>
  /// The index is the clip ID that callers pass; for example, 9 is Lose and 10 is Win, as the
  /// win/lose panel uses them. A slot whose file is not found holds null.
  /// </summary>
  public static AudioClip[] mmp_clip = new AudioClip[28];
	private static AudioSource au_sound;
  private static AudioSource au_music1;
  private static AudioSource au_music2;
  private static AudioSource au_soundLoop;
  public static C_Audio mc_this;
  [SerializeField]
  private static GameObject sound;
  [SerializeField]
  private static GameObject music;
  [SerializeField]
  private static GameObject music2;
  [SerializeField]
  private static GameObject soundLoop;

  public void f_Init(){

    mc_this = this;

    // GameObject.Find only sees active objects, so each named source must be active when f_Init
    // runs.
    au_sound = GameObject.Find("au_sound").GetComponent<AudioSource>();
    au_music1 = GameObject.Find("au_music1").GetComponent<AudioSource>();
    au_music2 = GameObject.Find("au_music2").GetComponent<AudioSource>();
    au_soundLoop = GameObject.Find("au_soundLoop").GetComponent<AudioSource>();
    mmp_clip[0] = Resources.Load<AudioClip>("Audio/GameMusic");
    mmp_clip[1] = Resources.Load<AudioClip>("Audio/MainMenu");
    mmp_clip[2] = Resources.Load<AudioClip>("Audio/BoatMove");
    mmp_clip[3] = Resources.Load<AudioClip>("Audio/Bucket");
    mmp_clip[4] = Resources.Load<AudioClip>("Audio/Can");
    mmp_clip[5] = Resources.Load<AudioClip>("Audio/Diver");
    mmp_clip[6] = Resources.Load<AudioClip>("Audio/FishStar");
    mmp_clip[7] = Resources.Load<AudioClip>("Audio/JellyfishBBear");
    mmp_clip[8] = Resources.Load<AudioClip>("Audio/JellyfishLBear");
    mmp_clip[9] = Resources.Load<AudioClip>("Audio/Lose");
    mmp_clip[10] = Resources.Load<AudioClip>("Audio/Win");
    mmp_clip[11] = Resources.Load<AudioClip>("Audio/SelectBBear");
    mmp_clip[12] = Resources.Load<AudioClip>("Audio/SelectLBear");
    mmp_clip[13] = Resources.Load<AudioClip>("Audio/SharkBBear");
    mmp_clip[14] = Resources.Load<AudioClip>("Audio/SharkLBear");
    mmp_clip[15] = Resources.Load<AudioClip>("Audio/Skat");
    mmp_clip[16] = Resources.Load<AudioClip>("Audio/StarAndShell");
    mmp_clip[17] = Resources.Load<AudioClip>("Audio/SelectStarBear");
    mmp_clip[18] = Resources.Load<AudioClip>("Audio/down_long");
    mmp_clip[19] = Resources.Load<AudioClip>("Audio/up_long");
    mmp_clip[20] = Resources.Load<AudioClip>("Audio/button");
    mmp_clip[21] = Resources.Load<AudioClip>("Audio/CrabGame");
    mmp_clip[22] = Resources.Load<AudioClip>("Audio/Monument");
    mmp_clip[23] = Resources.Load<AudioClip>("Audio/Ship");
    mmp_clip[24] = Resources.Load<AudioClip>("Audio/TurtlePalms");
    mmp_clip[25] = Resources.Load<AudioClip>("Audio/WindPalms");
    mmp_clip[26] = Resources.Load<AudioClip>("Audio/Volcano");
    mmp_clip[27] = Resources.Load<AudioClip>("Audio/CrabMenu");
  }

  public static void f_Play(int _index){
    // PlayOneShot layers clips on the same source, so rapid calls overlap instead of cutting each
    // other off.
    au_sound.PlayOneShot(mmp_clip[_index]);
  }

  public static void f_SetVolume(int value){
    // The int is assigned to a float volume, so only whole values reach it; within AudioSource's 0
    // to 1 range that means off or full.
    au_sound.volume = value;
  }

  public static void f_Stop(){
    au_sound.Stop();
  }

  public static void f_PlayLoop(int _index){
    // Setting the clip and calling Play restarts the source, so a new index replaces whatever clip
    // was playing.
    au_soundLoop.clip = mmp_clip[_index];
    au_soundLoop.Play();
  }

  public static void f_SetVolumeLoop(float value){
    au_soundLoop.volume = value;
  }

  public static void f_StopLoop(){
    au_soundLoop.Stop();
  }

  public static void f_PlayMusic1()
  {
    // String-named coroutines run on mc_this, so they stop if that object is disabled or
    // destroyed, and the name must match the method exactly.
    mc_this.StartCoroutine("playMusic1");
  }

  public static void f_PlayMusic2()
  {
    mc_this.StartCoroutine("playMusic2");
  }

  /// <summary>
  /// With fade false the value is applied at once. With fade true the value is ignored, and incr
  /// picks a 1.5 s ramp: 0.5 to 1 when true, 1 to 0.5 when false.
  /// </summary>
  public static void f_Music1Volume(float value, bool fade, bool incr)
  {
    if (!fade)
    {
      au_music1.volume = value;
    }
    else
    {
      if (!incr)
      {
        mc_this.StartCoroutine("fadeOutMusic1");
      }
      else
      {
        mc_this.StartCoroutine("fadeInMusic1");
      }
    }
  }

  public static void f_Music2Volume(float value)
  {
    au_music2.volume = value;
  }

  /// <summary>
  /// Crossfades from game music (music2, 0.4 to 0) to menu music (music1, 0 to 1) over 1.5 s, then
  /// stops music2. If music1 is already playing alone it is left untouched.
  /// </summary>
  IEnumerator playMusic1()
  {
    // Crossfade branch. At 0.75 s, t is 0.5, so music2 is at 0.2 and music1 at 0.5. The loop exits
    // once time reaches 1.5 s, so the last volumes written come from a t just under 1.
    if (au_music2.isPlaying)
    {
      au_music1.clip = mmp_clip[1];
      au_music1.volume = 0;
      au_music1.Play();
      float currentTime = 0.0f;
      float maxTime = 1.5f;
      while (currentTime < maxTime)
      {
        au_music2.volume = Mathf.Lerp(0.4f, 0, currentTime / maxTime);
        au_music1.volume = Mathf.Lerp(0, 1, currentTime / maxTime);
        currentTime += Time.deltaTime;
        yield return null;
      }
      au_music2.Stop();
    }
    else
    {
      if (!au_music1.isPlaying)
      {
        au_music1.clip = mmp_clip[1];
        au_music1.volume = 0;
        au_music1.Play();
        float currentTime = 0.0f;
        float maxTime = 1.5f;
        while (currentTime < maxTime)
        {
          au_music1.volume = Mathf.Lerp(0, 1, currentTime / maxTime);
          currentTime += Time.deltaTime;
          yield return null;
        }
      }
    }
  }

  /// <summary>
  /// Mirror of playMusic1: music1 goes 0.5 to 0 and music2 goes 0 to 0.4, so game music peaks at
  /// 0.4.
  /// </summary>
  IEnumerator playMusic2()
  {
    if (au_music1.isPlaying)
    {
      au_music2.clip = mmp_clip[0];
      au_music2.volume = 0;
      au_music2.Play();
      float currentTime = 0.0f;
      float maxTime = 1.5f;
      while (currentTime < maxTime)
      {
        // Music1 starts from 0.5 whatever its current volume, the level that fadeOutMusic1 ends
        // near. At 0.75 s it is at 0.25 while music2 is at 0.2.
        au_music1.volume = Mathf.Lerp(0.5f, 0, currentTime / maxTime);
        au_music2.volume = Mathf.Lerp(0, 0.4f, currentTime / maxTime);
        currentTime += Time.deltaTime;
        yield return null;
      }
      au_music1.Stop();
    }
    else
    {
      if (!au_music2.isPlaying)
      {
        au_music2.clip = mmp_clip[0];
        au_music2.volume = 0;
        au_music2.Play();
        float currentTime = 0.0f;
        float maxTime = 1.5f;
        while (currentTime < maxTime)
        {
          au_music2.volume = Mathf.Lerp(0, 0.4f, currentTime / maxTime);
          currentTime += Time.deltaTime;
          yield return null;
        }
      }
    }
  }

  IEnumerator fadeOutMusic1()
  {
    float currentTime = 0.0f;
    float maxTime = 1.5f;
    while (currentTime < maxTime)
    {
      // Starts from 1 regardless of the current volume, so a call while music1 is already dimmed
      // raises it back to 1 on the first frame.
      au_music1.volume = Mathf.Lerp(1, 0.5f, currentTime / maxTime);
      currentTime += Time.deltaTime;
      yield return null;
    }
  }

  IEnumerator fadeInMusic1()
  {
    float currentTime = 0.0f;
    float maxTime = 1.5f;
    while (currentTime < maxTime)
    {
      au_music1.volume = Mathf.Lerp(0.5f, 1, currentTime / maxTime);
      currentTime += Time.deltaTime;
      yield return null;
    }
  }
}
