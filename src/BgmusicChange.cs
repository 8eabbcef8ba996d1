/*
 * Drives the background-music AudioSource: it follows the global music flag from AudioManager and
 * switches between the menu, gameplay and task clips. Start must run first, since it caches the
 * source in the static BgSource and finds the sibling GamePlayMainBG object that StartPlayAgain
 * checks. Each switch fades the volume down to 0.3, swaps the clip a little before that fade ends,
 * plays it and fades back up to 1.
 */
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;

public class BgmusicChange : MonoBehaviour
{
    public static AudioSource BgSource;
    public static BgmusicChange instance;

    private GameObject GameplayBg;

    [Header("BGAudio :")]
    public AudioClip Bg;
    public AudioClip GamePlayBg, TaskBg;

    void Awake()
    {
        // Only the first instance to wake is kept; MainMenuMusic and StartPlayAgain read clip Bg
        // through it.
        if (instance == null)
            instance = this;
    }
    void Start()
    {
        AudioManager.initAudioStatus();
        // The handler is subscribed after initAudioStatus, so the event raised by that call does
        // not reach it.
        AudioManager.OnMusicStatusChangedEvent += AudioManager_OnMusicStatusChangedEvent;
        BgSource = transform.GetComponent<AudioSource>();
        GameplayBg = transform.parent.Find("GamePlayMainBG").gameObject;
    }

    void Update()
    {

    }
    void OnEnable()
    {      
    }

    void AudioManager_OnMusicStatusChangedEvent(bool obj) // this is to check if bg music toggle from setting is off then stop bgmusic.
    {
        // The bool argument is ignored and the flag is read instead; SetBGMusicStatus sets the
        // flag before it raises the event.
        if (AudioManager.isBGMusicEnabled)
        {
            BgSource.PlayDelayed(0f);
            transform.GetComponent<AudioSource>().Play();
        }
        else
        {
            BgSource.Stop();
            transform.GetComponent<AudioSource>().Stop();
            if(MainScreen.planeFan != null)
                MainScreen.planeFan.Stop();
        }
    }
    // When we play colour or any drawing mode then this should call....
    public void startGamePlayMusic()
    {
        StartCoroutine(ChangeToGamePlayMusic());
    }
    private IEnumerator ChangeToGamePlayMusic()
    {
        if (AudioManager.isBGMusicEnabled)
        {
            // Example: the fade down takes 1.4 s but the swap happens at 1.3 s, so the new clip
            // starts near 0.3 volume. Loop is not set here and keeps its current value.
            iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 0.3f, "time", 1.4f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1.3f);
            BgSource.clip = GamePlayBg;
            BgSource.Play();
            iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 1f, "time", 1.3f, "easetype", iTween.EaseType.linear));
        }
    }

    public IEnumerator TaskComplete(string ModeName = "Common")
    {
        // Only "Common" (crossfade) and "TouchNumMode" (immediate cut, no fade) switch to the
        // looping TaskBg; any other name, or music off, changes nothing.
        if (AudioManager.isBGMusicEnabled && ModeName == "Common")
        {
            iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 0.3f, "time", 1.4f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(1.3f);
            BgSource.clip = TaskBg;
            BgSource.loop = true;
            BgSource.Play();

            if (ModeName != "TouchNumMode")
                iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 1f, "time", 1.3f, "easetype", iTween.EaseType.linear));
        }
        else if (AudioManager.isBGMusicEnabled && ModeName == "TouchNumMode")
        {
            BgSource.Stop();
            BgSource.clip = TaskBg;
            BgSource.loop = true;
            BgSource.Play();
        }
    }


    public IEnumerator MainMenuMusic()
    {
         // The first call after launch plays Bg at once without fading and clears
         // IsGameStartsFirstTime, so later calls take the crossfade branch.
         if (AudioManager.isBGMusicEnabled && !ConstantData.IsGameStartsFirstTime)
         {
             iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 0.3f, "time", 1f, "easetype", iTween.EaseType.linear));
             yield return new WaitForSeconds(0.9f);
             BgSource.clip = instance.Bg;
             
             BgSource.loop = true;
             BgSource.Play();
             iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 1f, "time", 1.3f, "easetype", iTween.EaseType.linear));
             // AudioFrom raises the plane fan from volume 0.25 to its current volume alongside the
             // music fade-in; MainScreen.instance and planeFan must be set here.
             iTween.AudioFrom(MainScreen.instance.gameObject, iTween.Hash("audiosource", MainScreen.planeFan, "volume", 0.25f, "time", 1.3f, "easetype", iTween.EaseType.linear));
         }
         else if (AudioManager.isBGMusicEnabled && ConstantData.IsGameStartsFirstTime)
         {
             ConstantData.IsGameStartsFirstTime = false;
             BgSource.clip = instance.Bg;
             BgSource.loop = true;
             BgSource.Play();
         }
    }

    public IEnumerator StartPlayAgain()
    {
        yield return new WaitForSeconds(0.7f);
        if (AudioManager.isBGMusicEnabled)
        {
            // A hidden gameplay background brings back the menu clip (down 1.2 s, swap at 1.1 s,
            // up 1.1 s); otherwise the gameplay crossfade starts.
            if (!GameplayBg.activeSelf)
            {
                iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 0.3f, "time", 1.2f, "easetype", iTween.EaseType.linear));
                yield return new WaitForSeconds(1.1f);
                BgSource.clip = instance.Bg;
                
                BgSource.loop = true;
                BgSource.Play();
                iTween.AudioTo(gameObject, iTween.Hash("audiosource", BgSource, "volume", 1f, "time", 1.1f, "easetype", iTween.EaseType.linear));
            }
            else
                startGamePlayMusic();
        }
    }
}
