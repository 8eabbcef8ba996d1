/*
 * Runs the app's root screen controller: it keeps a static stack of open screens, routes the
 * Android back key and tracks weekly flags in PlayerPrefs. Each Escape press either pops the top
 * screen or, inside one of four game modes, asks for a second press before closing that mode. The
 * first press fades in the "BackPressWarning" child; a second press while the warning is up starts
 * a mode-specific close coroutine. That coroutine also advances a 0..7 progress counter when a
 * gift box or sticker screen is open. Several children are looked up by name under this object, so
 * renaming them in the scene silently changes this behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Stack123 : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; a later instance leaves it pointing at the first.
    /// </summary>
    public static Stack123 instance;

    public Canvas CanvasUI;
    public static Canvas CanvasUIInstance;
    GameObject teachingMode;
    GameObject SpawnObject;
    /// <summary>
    /// Static, so it outlives scene loads; Awake clears it so a reloaded scene starts empty.
    /// </summary>
    public static Stack<GameObject> Stack = new Stack<GameObject>();
    public string AccessPuzzleKids = "com.lannolin.jigsaw.puzzles.kids";
    public string AccessSpellingKids = "com.lannolin.abc.spelling.toddler.spell.phonics";
    public string Access123Number = "com.lannolin.numbers123.toddler.counting.tracing";
    public string AccessAbcKids = "com.lannolin.abc_kids_toddler_tracing_phonics";


    /// <summary>
    /// Back-press state: 1 means no warning is shown, 2 means the warning is up and the next Escape
    /// closes the mode; onDisableBlack puts it back to 1.
    /// </summary>
    private static int backcount = 1;
    private void Awake()
    {
        // Input is switched off here, and this code never switches it back on, so Update ignores
        // Escape until something else enables it.
        Application.targetFrameRate = 60; if (instance == null) { instance = this; }
        gameInputController.instance.canInput = false;
        CanvasUIInstance = CanvasUI;
        Stack.Clear();
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
    IEnumerator Start()
    {
        // The player's controls are hidden, so the intro cannot be skipped by tapping.
        Handheld.PlayFullScreenMovie("title-intro.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);
        yield return new WaitForEndOfFrame();
    }

    private void OnEnable()
    {
        CheckForWeek();
    }

    /// <summary>
    /// Measures whole days since the last enable, not since the last reset, because LastOpenedDay
    /// is rewritten on every call. The cast truncates, so 6.9 days counts as 6. On first run the
    /// default is now, giving 0. Example with WeekCount 0 and 8 days away: count 8, isReset true,
    /// so ResetPlayerPrefs sets WeekCount to 1 and clears both clicked flags. With WeekCount 1,
    /// only a 14-day gap clears the parent flag again.
    /// </summary>
    private void CheckForWeek()
    {
        DateTime currenttime = System.DateTime.Now;
        string storedtime = PlayerPrefs.GetString("LastOpenedDay", currenttime.ToString());
        // Parses with the current culture, matching the ToString used when saving; a culture
        // change between runs can make this throw.
        DateTime time = System.Convert.ToDateTime(storedtime);
        int count = (int)(currenttime - time).TotalDays;
        bool isReset = count >= 7 ? true : false;
        bool isOverend = count >= 14 ? true : false;
        if (isOverend && PlayerPrefs.GetInt("WeekCount", 0) == 1)
        {
            PlayerPrefs.DeleteKey("MoreAppParentClicked");
        }
        else if (PlayerPrefs.GetInt("WeekCount", 0) == 0)
        {
            ResetPlayerPrefs(isReset);
        }
        PlayerPrefs.SetString("LastOpenedDay", currenttime.ToString());
    }

    /// <summary>
    /// A false flag does nothing, so WeekCount stays 0 until a gap of at least 7 days.
    /// </summary>
    private void ResetPlayerPrefs(bool isReset)
    {
        if (isReset == true)
        {
            PlayerPrefs.SetInt("WeekCount", 1);
            PlayerPrefs.DeleteKey("MoreAppKidsClicked");
            PlayerPrefs.DeleteKey("MoreAppParentClicked");
        }
    }

    public void LeafAnimation()
    {
        // Spawned outside the canvas and parented below, so the scale and position reset here
        // replace what SpawnObjectFromResource would do.
        SpawnObject = SpawnObjectFromResource("UIPrefeb", "Leaves", false);
        SpawnObject.transform.SetParent(CanvasUIInstance.transform);
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        SpawnObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        // Setting the world position after anchoredPosition means this world position is the one
        // that sticks.
        SpawnObject.transform.position = Vector3.zero;
        Invoke("RemoveLeaves", 2);
    }
    public void RemoveLeaves()
    {
        if (SpawnObject != null)
        {
            Destroy(SpawnObject);
        }
    }
    /// <summary>
    /// Loads the prefab from Resources at "ConcatPath/ObjectName" and removes "(Clone)" so later
    /// Find calls by name work. With isIncanvas true it is parented under the static canvas, with
    /// unit scale, zero size delta and zero anchored position. A missing resource makes Instantiate
    /// fail.
    /// </summary>
    public GameObject SpawnObjectFromResource(string ConcatPath, string ObjectName, bool isIncanvas = false)
    {
        GameObject result = (GameObject)Instantiate(Resources.Load(ConcatPath + "/" + ObjectName));
        result.name = result.name.Replace("(Clone)", string.Empty);
        if (isIncanvas)
        {
            result.GetComponent<RectTransform>().SetParent(CanvasUIInstance.transform);
            result.GetComponent<RectTransform>().localScale = Vector3.one;
            result.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
            result.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
        return result;
    }

    //for android only
    public void OpenRateUS()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing");
    }

    public bool isInternetAvailable()
    {
        // Reports only that a network interface is reachable, not that a server can actually be
        // reached.
        return (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
        Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) ? true : false;
    }

    /// <summary>
    /// Any screen other than "MainScreen" silences the logo animation's audio, so the intro sound
    /// does not play over later screens.
    /// </summary>
    public void PushData(GameObject pushObject)
    {
        Stack.Push(pushObject);
        if (pushObject.name != "MainScreen")
        {
            transform.Find("Logo_animation").GetComponent<AudioSource>().Stop();
        }
    }

    /// <summary>
    /// Stack&lt;T&gt;.Peek throws InvalidOperationException on an empty stack, so callers need a
    /// screen pushed first.
    /// </summary>
    public static GameObject Peek()
    {
        return Stack.Peek();
    }
    public void PopData()
    {
        // The main screen is never popped; Escape on it quits the app instead.
        if (Peek().name.Equals("MainScreen"))
        {
            Application.Quit();
        }
        else
        {
            Stack.Pop();
        }
    }


    private void Update()
    {
        if (gameInputController.instance.canInput && Input.GetKeyDown(KeyCode.Escape))
        {

            // Else-if order decides which mode closes if more than one of these children exists:
            // GamePlay, then CountLearning, TouchNumberMode, FillTheBlankMode.
            if (transform.Find("GamePlay") || transform.Find("CountLearning") || transform.Find("TouchNumberMode") || transform.Find("FillTheBlankMode"))
            {
                if (backcount == 1)
                {
                    // First press: fade the warning in over 0.4 s; DisableMassage fades it out
                    // after 1.6 s more, so a second press must come within about 2 s.
                    backcount++;
                    transform.Find("BackPressWarning").gameObject.SetActive(true);
                    iTween.ValueTo(transform.Find("BackPressWarning").gameObject, iTween.Hash("from", 0f, "to", (1f), "time", 0.4f, "onupdatetarget", gameObject, "onupdate", "changeFade", "easeType", "linear"));
                    StartCoroutine("DisableMassage");
                }
                else if (backcount == 2)
                {
                    // Stopping the pending fade-out keeps onDisableBlack from running twice. The
                    // new fade starts from the current alpha, so a half-faded warning does not
                    // jump.
                    StopCoroutine("DisableMassage");
                    iTween.Stop(transform.Find("BackPressWarning").gameObject);
                    ConstantData.isGiftBoxPressed = false;
                    gameInputController.instance.DisableInputForDelay(.8f);
                    float transparentVal = transform.Find("BackPressWarning").gameObject.GetComponent<Image>().color.a;
                    iTween.ValueTo(transform.Find("BackPressWarning").gameObject, iTween.Hash("from", transparentVal, "to", 0f, "time", 0.4f, "onupdatetarget", gameObject, "onupdate", "changeFade", "easeType", "linear", "oncomplete", "onDisableBlack", "oncompletetarget", gameObject));
                    if (transform.Find("GamePlay"))//for Drawline
                    {
                        StartCoroutine(DrawlineDestroyingUsingBackButton());
                    }
                    else if (transform.Find("CountLearning"))//for CountLearning
                    {
                        StartCoroutine(CountLearningDestroyingUsingBackButton());
                    }
                    else if (transform.Find("TouchNumberMode"))//for touchnumber
                    {
                        StartCoroutine(TouchNumberDestroyingUsingBackButton());
                    }
                    else if (transform.Find("FillTheBlankMode"))
                    {
                        StartCoroutine(FilltheblankDestroyingUsingBackButton());
                    }
                    // Removed at once, while the mode's own close runs inside its coroutine.
                    if (transform.Find("GameplayClose"))
                    {
                        Destroy(transform.Find("GameplayClose").gameObject);
                    }
                }
            }
            else if (!transform.Find("ReportCardSummary"))
            {
                PopData();
            }


        }
    }
    /// <summary>
    /// The 0.7 s wait lets the mode's close run before the reward screens are inspected. Each
    /// reward screen found moves LetterCompletedCount one step through 0..7, wrapping 7 back to 0.
    /// </summary>
    IEnumerator DrawlineDestroyingUsingBackButton()
    {
        DrawlinGameplay.Drawlineinstance.CloseUsingEsc = true;
        DrawlinGameplay.Drawlineinstance.OnBtnClose();
        yield return new WaitForSeconds(0.7f);

        if (transform.Find("GiftBox"))
        {

            if (DrawlinGameplay.LetterCompletedCount == 7)
                DrawlinGameplay.LetterCompletedCount = 0;
            else
                DrawlinGameplay.LetterCompletedCount++;

            Destroy(transform.Find("GiftBox").gameObject);
        }
        if (transform.Find("StickerCollect"))
        {

            // Because this is a separate if and not an else-if, it can run after the GiftBox branch
            // in the same pass.
            if (DrawlinGameplay.LetterCompletedCount == 7)
                DrawlinGameplay.LetterCompletedCount = 0;
            else
                DrawlinGameplay.LetterCompletedCount++;
            Destroy(transform.Find("StickerCollect").gameObject);
        }
    }
    /// <summary>
    /// Unlike the other close coroutines, this uses else-if, so one pass advances LearnedNumCount
    /// at most once even if both reward screens exist.
    /// </summary>
    IEnumerator CountLearningDestroyingUsingBackButton()
    {
        CountLearningMode.instance.CloseUsingEsc = true;
        StartCoroutine(CountLearningMode.instance.CloseScreen());
        yield return new WaitForSeconds(0.7f);

        if (transform.Find("GiftBox"))
        {
            if (CountLearningMode.LearnedNumCount == 7)
                CountLearningMode.LearnedNumCount = 0;
            else
                CountLearningMode.LearnedNumCount++;

            Destroy(transform.Find("GiftBox").gameObject);
        }
        else if (transform.Find("StickerCollect"))
        {
            if (CountLearningMode.LearnedNumCount == 7)
                CountLearningMode.LearnedNumCount = 0;
            else
                CountLearningMode.LearnedNumCount++;

            Destroy(transform.Find("StickerCollect").gameObject);
        }
    }

    /// <summary>
    /// Both reward checks are independent ifs, so with GiftBox and StickerCollect both present
    /// touchedNumberCount moves two steps; for example 6 becomes 7, then wraps to 0.
    /// </summary>
    IEnumerator TouchNumberDestroyingUsingBackButton()
    {
        TouchNumMode.instanceTouchMode.CloseUsingEsc = true;
        StartCoroutine(TouchNumMode.instanceTouchMode.OnClose());
        yield return new WaitForSeconds(0.7f);

        if (transform.Find("GiftBox"))
        {
            if (TouchNumMode.touchedNumberCount == 7)
                TouchNumMode.touchedNumberCount = 0;
            else
                TouchNumMode.touchedNumberCount++;

            Destroy(transform.Find("GiftBox").gameObject);
        }
        if (transform.Find("StickerCollect"))//TouchMode sticker comming
        {
            if (TouchNumMode.touchedNumberCount == 7)
                TouchNumMode.touchedNumberCount = 0;
            else
                TouchNumMode.touchedNumberCount++;

            Destroy(transform.Find("StickerCollect").gameObject);
        }
    }
    /// <summary>
    /// Same flow as the touch mode: close the balloon screen, wait 0.7 s, then step filledNumCount
    /// once per reward screen found, wrapping after 7.
    /// </summary>
    IEnumerator FilltheblankDestroyingUsingBackButton()
    {
        FillTheBlankNum.instanceFillBlank.CloseUsingEsc = true;
        StartCoroutine(FillTheBlankNum.instanceFillBlank.OnCloseBaloon());
        yield return new WaitForSeconds(0.7f);

        if (transform.Find("GiftBox"))
        {
            if (FillTheBlankNum.filledNumCount == 7)
                FillTheBlankNum.filledNumCount = 0;
            else
                FillTheBlankNum.filledNumCount++;

            Destroy(transform.Find("GiftBox").gameObject);
        }
        if (transform.Find("StickerCollect"))
        {
            if (FillTheBlankNum.filledNumCount == 7)
                FillTheBlankNum.filledNumCount = 0;
            else
                FillTheBlankNum.filledNumCount++;

            Destroy(transform.Find("StickerCollect").gameObject);
        }
    }


    /// <summary>
    /// Runs when a fade-out ends; it re-arms the first-press path and hides the warning.
    /// </summary>
    void onDisableBlack()
    {
        backcount = 1;
        transform.Find("BackPressWarning").gameObject.SetActive(false);
    }

    IEnumerator DisableMassage()
    {
        yield return new WaitForSeconds(1.6f);
        iTween.ValueTo(transform.Find("BackPressWarning").gameObject, iTween.Hash("from", 1f, "to", (0f), "time", 0.4f, "onupdatetarget", gameObject, "onupdate", "changeFade", "easeType", "linear", "oncomplete", "onDisableBlack", "oncompletetarget", gameObject));
    }
    public void LogoAnimation()
    {
    }
    public void OnApplicationFocus(bool isfocus)
    {
    }
    /// <summary>
    /// Called by iTween with each tweened value from 0 to 1; the panel, its text and its close icon
    /// share one alpha, and their colour is forced to white.
    /// </summary>
    private void changeFade(float val)
    {
        transform.Find("BackPressWarning").GetComponent<Image>().color = new Color(1f, 1f, 1f, val);
        transform.Find("BackPressWarning/BackPressWarningText").GetComponent<Text>().color = new Color(1f, 1f, 1f, (val));
        transform.Find("BackPressWarning/CloseImage").GetComponent<Image>().color = new Color(1f, 1f, 1f, (val));
    }
    /* ------- Function to Check whether particular app is installed or not -----*/
    public bool isPackageInstalled(string packageName)
    {
        // Depends on Android's UnityPlayer Java class, so it only works on an Android device.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            // The package manager returns null when the package has no launch intent; an exception
            // is swallowed, so both cases report the app as not installed.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        }
        catch (System.Exception)
        {
        }
        if (launchIntent == null)
            return false;
        else
            return true;
    }
}
