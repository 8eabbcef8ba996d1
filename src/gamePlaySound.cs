using System.Collections;
using LannoLin.Controllers;
using UnityEngine;

/// <summary>
/// Plays the button clicks, the spoken numbers and the motivational lines on its AudioSource, and
/// moves the gameplay background between rounds.
/// </summary>
public class gamePlaySound : MonoBehaviour
{
    public static gamePlaySound instance;

    public AudioClip btnClick, modeBtnClick, BGSoundStickerAndToy;

    /// <summary>
    /// The number voices of the current language, clips "1" to "20".
    /// </summary>
    LocalizedAudioGroup NumberSoundPool;
    static readonly string[] MotivationalLines = { "Good Job", "Well Done", "You Can Do It" };

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        MakeDefaultSoundPool();
    }

    void OnEnable()
    {
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
    }

    void OnDisable()
    {
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    void OnLocaleChanged(Locale locale)
    {
        MakeDefaultSoundPool();
    }

    public IEnumerator PlayBtnClip(AudioClip clip, float delay = 0)
    {
        return PlayClip(clip, delay);
    }

    /// <summary>
    /// Nothing plays while button sound is off, even after the wait.
    /// </summary>
    public IEnumerator PlayClip(AudioClip clip, float delay)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        if (AudioManager.IsBtnSound)
        {
            GetComponent<AudioSource>().PlayOneShot(clip);
        }
    }

    /// <summary>
    /// Speaks a number in the current language. For the filled answer (isFilledNumber) with both
    /// languages chosen it is spoken again in the other one, within the 2.4 s FillTheBlankNum waits.
    /// </summary>
    public void numSound(int number, float delay, bool isFilledNumber)
    {
        StartCoroutine(PlayClip(NumberSoundPool.GetAudioClip(number.ToString()), delay));
        if (isFilledNumber && XmlHandler.instance.isBothSelected)
        {
            string other = LocaleManager.Instance.currentLocale.languageLocale == "EN" ? "HI" : "EN";
            LocalizedAudioGroup otherPool = (LocalizedAudioGroup)Resources.Load("Audio/Numbers-" + other);
            StartCoroutine(PlayClip(otherPool.GetAudioClip(number.ToString()), delay + 1.2f));
        }
    }

    /// <summary>
    /// One motivational line of the current language, at random.
    /// </summary>
    public void MotivationalAudio()
    {
        LocalizedAudioGroup lines = (LocalizedAudioGroup)Resources.Load("Audio/Motivation-" + LocaleManager.Instance.currentLocale.languageLocale);
        StartCoroutine(PlayClip(lines.GetAudioClip(MotivationalLines[Random.Range(0, MotivationalLines.Length)]), 0f));
    }

    /// <summary>
    /// Loads the number voices of the current language again.
    /// </summary>
    public void MakeDefaultSoundPool()
    {
        NumberSoundPool = (LocalizedAudioGroup)Resources.Load("Audio/Numbers-" + LocaleManager.Instance.currentLocale.languageLocale);
    }

    public void TriggerAnimation()
    {
        GameObject.Find("GamePlayMainBG").GetComponent<Animator>().SetTrigger("MoveBG");
    }
}
