 /*
  * Holds the music and button-sound flags; each setter stores its flag in PlayerPrefs as 1 or 0
  * and then raises its event, so listeners see the new value.
  */
 using UnityEngine;

 namespace LannoLin.Controllers
 {
     /// <summary>
     /// Global audio flags, persisted under isBgMusic and isSound, which default to on (1) when
     /// absent.
     /// </summary>
     public static class AudioManager
     {
         /// <summary>
         /// These are public fields, so assigning them directly skips both PlayerPrefs and the
         /// events; only the setters do both.
         /// </summary>
         public static bool IsBGMusicOn = true;
         public static bool IsBtnSound = true;
         public static event System.Action<bool> OnMusicStatusChangedEvent;
         /// <summary>
         /// Raised by SetBtnSoundStatus, not by the music setter.
         /// </summary>
         public static event System.Action<bool> OnBgSound;

         public static bool isBGMusicEnabled
         {
             get { return IsBGMusicOn; }
         }

         public static bool isTracingSoundEnabled
         {
             get { return IsBtnSound; }
         }

         public static void initAudioStatus()
         {
             // Any stored value other than 1 counts as off. Calling this rewrites both keys and
             // raises both events.
             SetBGMusicStatus(PlayerPrefs.GetInt("isBgMusic", 1) == 1 ? true : false);
             SetBtnSoundStatus(PlayerPrefs.GetInt("isSound", 1) == 1 ? true : false);
         }

         public static void SetBGMusicStatus(bool Status)
         {
             IsBGMusicOn = Status;
             PlayerPrefs.SetInt("isBgMusic", Status ? 1 : 0);
             if (OnMusicStatusChangedEvent != null)
             {
                 OnMusicStatusChangedEvent(IsBGMusicOn);
             }
         }
         public static void SetBtnSoundStatus(bool Status)
         {
             IsBtnSound = Status;
             PlayerPrefs.SetInt("isSound", Status ? 1 : 0);
             if (OnBgSound != null)
             {
                 OnBgSound(IsBtnSound);
             }
         }
     }
 }
