/*
 * Runs the main menu. callingMainScreen reads a saved settings XML, keeps the enabled modes in a
 * fixed order and assigns them to the board slots "box1" to "box4", giving each slot its click
 * handler and sprite; AdjustPlanePosition then hides the unused slots and shifts the row. A mode
 * click gates input, plays feedback and starts the ChangeScreen coroutine, which covers the switch
 * with a leaves prefab before spawning the mode screen. The settings and sticker popups fade in a
 * shared black background. A press-and-hold More Apps button opens its popup only after a 3 second
 * hold. Start must run before any mode click, because it builds ModeList and the object references
 * that the handlers use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using LannoLin.Controllers;
using UnityEngine.UI;
using System.Xml.Linq;
using System.Text;
using System;
using DG.Tweening;
public class MainScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while still null, so a later MainScreen never replaces the first one.
    /// </summary>
    public static MainScreen instance = null;


    /// <summary>
    /// Becomes true once LoadMoreApps has opened the popup and is cleared again on the next press.
    /// While true, the release reset leaves the black background on and LoadMoreApps will not spawn
    /// a second popup.
    /// </summary>
    private bool MoreAppBg;
    private GameObject GrownUpSetting;
    private GameObject StickerCollection;
    private GameObject ObjMainscreen, ObjMainBack, ObjGamePlayMainBG, LanguageChange, MainScreenParent;

    private GameObject LetterObj;
    public static AudioSource planeFan;


    public GameObject showcaseBtn;
    public GameObject SettingButton;
    public GameObject MoreAppBtn;
    public GameObject HighLightForMore;
    public GameObject AlertMoreApps;
    /// <summary>
    /// Static hold flag. Pointer down sets it and ignores further presses while it is set; release,
    /// the reset and OnDisable clear it.
    /// </summary>
    public static bool isMoreAppsInScreen;

    /// <summary>
    /// The Image on Loading2 is tweened from fill 0 to 1 over the 3 second hold, so its fill shows
    /// how far the hold has got.
    /// </summary>
    public GameObject Loading1, Loading2, BgBlackMoreApps;
    GameObject Blackbg;

    [Header("Modes :")]
    public GameObject tracingMode,
                       countingMode,
                       touchMode,
                       fillTheBlankMode,
                       PlaneBoadClick;

    [Header("Sounds:")]
    public LocalizedAudioGroup ChooseNumberSoundsPool;

    /// <summary>
    /// Filled by LoadSavedModeXml. Its ReportCardData root holds one Is*Mode element per mode, and
    /// a mode is shown only when that element's text is exactly "on".
    /// </summary>
    XDocument xdoc_VisibleMode;
    XElement[] stickerArray;
    XElement[] ToyArray;

    /// <summary>
    /// Names of the enabled modes in display order; entry i-1 drives slot "box"+i, and Count
    /// decides how many slots stay visible.
    /// </summary>
    ArrayList ModeList;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }//if
        // Runs only while "PastryPop" is 0 or missing. It sets the key and deletes the four More
        // Apps keys, so callingMainScreen and Start later read all of them as 0.
        if (PlayerPrefs.GetInt("PastryPop", 0) == 0)
        {
            PlayerPrefs.SetInt("PastryPop", 1);
            PlayerPrefs.DeleteKey("IsMoreAppBtn");
            PlayerPrefs.DeleteKey("MoreAppKidsClicked");
            PlayerPrefs.DeleteKey("MoreAppParentClicked");
            PlayerPrefs.DeleteKey("MoreAppAlertBtn");
        }
    }

    public void OnLocaleChanged(Locale locale)
    {
        // Swaps the prompt clips for the new language by building the Resources path from
        // languageLocale. If no asset exists at that path, the pool becomes null.
        ChooseNumberSoundsPool = (LocalizedAudioGroup)Resources.Load("Audio/ChooseNumberSounds-" + locale.languageLocale);
    }

    public void callingMainScreen()
    {
        // The AlertSign child under the settings button is hidden when the saved flag is 1 or when
        // Stack123 reports that package as installed.
        if (PlayerPrefs.GetInt("AlertNewAppPuzzleKids", 0) == 1 || Stack123.instance.isPackageInstalled(Stack123.instance.AccessPuzzleKids))
        {
            if (SettingButton.transform.Find("AlertSign"))
            {
                SettingButton.transform.Find("AlertSign").gameObject.SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("MoreAppKidsClicked", 0) == 1)
        {
            AlertMoreApps.GetComponentInChildren<Text>().text = "1";
        }
        // Either of the two keys hides the More Apps alert completely; otherwise it stays visible
        // and only its text may change.
        if (PlayerPrefs.GetInt("MoreAppParentClicked", 0) == 1 || PlayerPrefs.GetInt("MoreAppAlertBtn", 0) == 1)
        {
            AlertMoreApps.SetActive(false);
        }
        ModeList = new ArrayList();
        LoadSavedModeXml();
        // These lookups dereference .gameObject straight away, so a missing object throws here.
        // GameObject.Find only finds objects that are active.
        Blackbg = transform.parent.parent.Find("Black-bg").gameObject;
        MainScreenParent = transform.parent.gameObject;
        ObjMainBack = GameObject.Find("MainBack").gameObject;
        ObjMainscreen = GameObject.Find("MainScreenParent/MainScreen").gameObject;
        ObjGamePlayMainBG = transform.parent.parent.Find("GamePlayMainBG").gameObject;
        ModeList.Clear();
        // Elements are read in the fixed order Tracing, Counting, TouchNum, FillBlank. A missing
        // element throws on .Value, and any value other than "on" drops that mode.
        if (xdoc_VisibleMode.Element("ReportCardData").Element("IsTracingMode").Value == "on")
        {
            ModeList.Add("Tracing");
        }
        if (xdoc_VisibleMode.Element("ReportCardData").Element("IsCountingMode").Value == "on")
        {
            ModeList.Add("Counting");
        }
        if (xdoc_VisibleMode.Element("ReportCardData").Element("IsTouchNumMode").Value == "on")
        {
            ModeList.Add("TouchNum");
        }
        if (xdoc_VisibleMode.Element("ReportCardData").Element("IsFillBlankMode").Value == "on")
        {
            ModeList.Add("FillBlank");
        }
        // Enabled modes are packed from box1 upward. For example, with Tracing off and the others
        // on, box1 gets Counting with sprite 02, box2 gets TouchNum with 03 and box3 gets
        // FillBlank with 04; box4 is hidden later.
        for (int i = 1; i <= ModeList.Count; i++)
        {
            transform.Find("box" + (i)).gameObject.SetActive(true);
            transform.Find("line joint (" + (i) + ")").gameObject.SetActive(true);
            if (ModeList[i - 1].ToString() == "Tracing")
            {
                // Each branch has its own local variable, so the lambda keeps the box of this
                // iteration and not a later one.
                GameObject Tracing = transform.Find("box" + (i)).gameObject;
                // Clears the listeners added at runtime first, so calling callingMainScreen again
                // does not stack a second handler on the same board.
                Tracing.GetComponent<Button>().onClick.RemoveAllListeners();
                Tracing.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnTracing(Tracing);
                });
                Tracing.GetComponent<Image>().sprite = Resources.Load("MainScreen/01", typeof(Sprite)) as Sprite;
            }
            else if (ModeList[i - 1].ToString() == "Counting")
            {
                GameObject CountLearning = transform.Find("box" + (i)).gameObject;
                CountLearning.GetComponent<Button>().onClick.RemoveAllListeners();
                CountLearning.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnCountingMode(CountLearning);
                });
                CountLearning.GetComponent<Image>().sprite = Resources.Load("MainScreen/02", typeof(Sprite)) as Sprite;
            }
            else if (ModeList[i - 1].ToString() == "TouchNum")
            {
                GameObject TouchNum = transform.Find("box" + (i)).gameObject;
                TouchNum.GetComponent<Button>().onClick.RemoveAllListeners();
                TouchNum.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnTouchNumberMode(TouchNum);
                });
                TouchNum.GetComponent<Image>().sprite = Resources.Load("MainScreen/03", typeof(Sprite)) as Sprite;
            }
            else if (ModeList[i - 1].ToString() == "FillBlank")
            {
                GameObject FillTheBlank = transform.Find("box" + (i)).gameObject;
                FillTheBlank.GetComponent<Button>().onClick.RemoveAllListeners();
                FillTheBlank.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnFillBlank(FillTheBlank);
                });
                FillTheBlank.GetComponent<Image>().sprite = Resources.Load("MainScreen/04", typeof(Sprite)) as Sprite;
            }
        }
        // Sound defaults to on (1). The plane loop starts one second later.
        if (PlayerPrefs.GetInt("isSound", 1) == 1)
        {
            planeFan = transform.Find("plane").gameObject.GetComponent<AudioSource>();
            planeFan.PlayDelayed(1f);
        }
        // Must come after the loop because it uses the final ModeList.Count.
        AdjustPlanePosition();
    }

    private void OnEnable()
    {
        // StartMusic runs 0.15 s later. The locale subscription added here is removed in
        // OnDisable, so every enable is matched by one disable.
        AudioManager.initAudioStatus();
        Invoke("StartMusic", 0.15f);
        AspectManager.instance.ChangeMainScreeAspect();
        LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
    }

    void StartMusic()
    {
        if (AudioManager.isBGMusicEnabled)
        {
            StartCoroutine(BgmusicChange.instance.MainMenuMusic());
        }
        // The showcase button is shown when either the sticker or the toy collection has at least
        // one child node.
        if (XmlHandler.xdoc_StickerCollection.Element("StickerData").Nodes().Count() != 0 || XmlHandler.xdoc_ToyCollection.Element("ToyData").Nodes().Count() != 0)
           showcaseBtn.SetActive(true);
        else
            showcaseBtn.SetActive(false);
    }

    void OnDisable()
    {
        // Leaving the menu switches to gameplay music, stops the plane loop and clears the hold
        // flag, so a hold cut short by disabling the object cannot block later presses.
        BgmusicChange.instance.startGamePlayMusic();
        planeFan = transform.Find("plane").gameObject.GetComponent<AudioSource>();
        planeFan.Stop();
        isMoreAppsInScreen = false;
        LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
    }

    /// <summary>
    /// Invoked one second after Start. It turns the plane AudioSource component back on before
    /// playing it.
    /// </summary>
    void FirstTimeSound()
    {
        if (PlayerPrefs.GetInt("isSound", 1) == 1)
        {
            transform.Find("plane").gameObject.GetComponent<AudioSource>().enabled = true;
            planesoundPlay();
        }
    }

    void Start()
    {
        // Pushed before anything else. The mode handlers later play the mode click sound only when
        // the object that Stack123.Peek returns is named "MainScreen".
        Stack123.instance.PushData(gameObject);
        callingMainScreen();

        Invoke("FirstTimeSound", 1f);

        // The button is shown while "IsMoreAppBtn" is 0 or missing, which includes the first run
        // after Awake's reset.
        if (PlayerPrefs.GetInt("IsMoreAppBtn", 0) == 0)
        {
            MoreAppBtn.SetActive(true);
        }
        else
        {
            MoreAppBtn.SetActive(false);
        }
        // The first clip load, using the same path rule as OnLocaleChanged; later language changes
        // come in through that event.
        ChooseNumberSoundsPool = (LocalizedAudioGroup)Resources.Load("Audio/ChooseNumberSounds-" + LocaleManager.Instance.currentLocale.languageLocale);

    }

    /// <summary>
    /// Hides slots from Count+1 up to 4 and moves the parent by the number of modes. For example,
    /// Count 3 hides box4 and "line joint (4)" and sets x to 49; Count 4 or 0 falls to x 0, and
    /// Count 0 hides all four slots.
    /// </summary>
    public void AdjustPlanePosition()
    {
        for (int i = ModeList.Count + 1; i <= 4; i++)
        {
            transform.Find("box" + (i)).gameObject.SetActive(false);
            transform.Find("line joint (" + (i) + ")").gameObject.SetActive(false);
        }
        if (ModeList.Count == 2)
        {
            MainScreenParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(128, 0);
        }
        else if (ModeList.Count == 3)
        {
            MainScreenParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(49, 0);
        }

        else if (ModeList.Count == 1)
        { 
            MainScreenParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(131, 0);
        }
        else
        {
            MainScreenParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        }
        // Turning each shine object off and on runs its components' OnDisable and OnEnable again.
        // Transform.Find also reaches inactive boxes, so hidden slots are reset too.
        MainScreenParent.transform.Find("MainScreen/box1/board_shine").gameObject.SetActive(false);
        MainScreenParent.transform.Find("MainScreen/box1/board_shine").gameObject.SetActive(true);
        MainScreenParent.transform.Find("MainScreen/box2/board_shine (1)").gameObject.SetActive(false);
        MainScreenParent.transform.Find("MainScreen/box2/board_shine (1)").gameObject.SetActive(true);
        MainScreenParent.transform.Find("MainScreen/box3/board_shine (2)").gameObject.SetActive(false);
        MainScreenParent.transform.Find("MainScreen/box3/board_shine (2)").gameObject.SetActive(true);
        MainScreenParent.transform.Find("MainScreen/box4/board_shine (3)").gameObject.SetActive(false);
        MainScreenParent.transform.Find("MainScreen/box4/board_shine (3)").gameObject.SetActive(true);



    }

    /// <summary>
    /// The first click while IsLogoAnimation is false fast-forwards the logo Animator at 200x
    /// speed, silences it and starts the background sound. Setting the flag makes this happen only
    /// once.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!ConstantData.IsLogoAnimation)
            {
                transform.parent.parent.Find("Logo_animation").GetComponent<Animator>().speed = 200f;
                transform.parent.parent.Find("Logo_animation").GetComponent<AudioSource>().Stop();
                ConstantData.IsLogoAnimation = true;
                XmlHandler.instance.playBackgroundSound();
            }
        }
    }

    #region Play_Coroutine

    /// <summary>
    /// Plays the leaves cover, waits 0.7 s and then opens letter selection centred at scale 1
    /// before clearing the leaf flag.
    /// </summary>
    public IEnumerator OnTeachMode()
    {
        GameObject SpawnObject = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Leaves", false);
        SpawnObject.transform.SetParent(transform.parent.transform);
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        SpawnObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        SpawnObject.transform.position = Vector3.zero;
        yield return new WaitForSeconds(0.7f);
        LetterObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "LetterSelection", true);
        LetterObj.GetComponent<RectTransform>().localScale = Vector3.one;
        LetterObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        ConstantData.isLeafAnimation = false;
    }

    /// <summary>
    /// Input is blocked for 2.2 s. overrideSorting is turned off so a More Apps button raised by a
    /// press sorts normally again. Tracing and counting flags are set as opposites, the voice
    /// prompt plays after 1.8 s, and no transition starts while a leaf animation is already
    /// running.
    /// </summary>
    public void OnTracing(GameObject obj1)
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(2.2f);
            MoreAppBtn.GetComponent<Canvas>().overrideSorting = false;
            ClickAnimation(obj1);
            OnClickParticle(obj1);
            if (Stack123.Peek().name.Equals("MainScreen"))
            {
                StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.modeBtnClick));
            }
            ConstantData.isTracingMode = true;
            ConstantData.isCountLearningMode = false;
            StartCoroutine(PlayClip(ChooseNumberSoundsPool.GetAudioClip("choose the number You Want to trace"), 1.8f));
            planesoundStop();
            if (!ConstantData.isLeafAnimation)
                StartCoroutine(ChangeScreen("LetterSelectionScreen"));
        }
    }

    /// <summary>
    /// Same flow as OnTracing, but input is blocked for 1.8 s, the flags are set the other way and
    /// the prompt plays after 2 s.
    /// </summary>
    public void OnCountingMode(GameObject obj)
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(1.8f);
            MoreAppBtn.GetComponent<Canvas>().overrideSorting = false;
            ClickAnimation(obj);
            OnClickParticle(obj);
            if (Stack123.Peek().name.Equals("MainScreen"))
            {
                StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.modeBtnClick));
            }

            ConstantData.isCountLearningMode = true;
            ConstantData.isTracingMode = false;
            StartCoroutine(PlayClip(ChooseNumberSoundsPool.GetAudioClip("select Number"), 2f));
            planesoundStop();
            if (!ConstantData.isLeafAnimation)
                StartCoroutine(ChangeScreen("LetterSelectionScreen"));
        }
    }

    /// <summary>
    /// This handler sets only its own flag and plays no voice prompt; the plane sound is left to
    /// ChangeScreen.
    /// </summary>
    public void OnTouchNumberMode(GameObject obj)
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(2.2f);
            ClickAnimation(obj);
            OnClickParticle(obj);
            if (Stack123.Peek().name.Equals("MainScreen"))
            {
                StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.modeBtnClick));
            }
            ConstantData.isTouchNumberMode = true;
            if (!ConstantData.isLeafAnimation)
                StartCoroutine(ChangeScreen("TouchNumberScreen"));


        }

    }
    /// <summary>
    /// Mirrors OnTouchNumberMode but sets the fill-the-blank flag and opens the
    /// FillTheBlankNumberMode branch.
    /// </summary>
    public void OnFillBlank(GameObject obj)
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(2.2f);
            ClickAnimation(obj);
            OnClickParticle(obj);
            if (Stack123.Peek().name.Equals("MainScreen"))
            {
                StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.modeBtnClick));
            }
            ConstantData.isFillTheBlankMode = true;
            if (!ConstantData.isLeafAnimation)
                StartCoroutine(ChangeScreen("FillTheBlankNumberMode"));
        }
    }

    /// <summary>
    /// Raises isLeafAnimation before spawning the leaves, so mode clicks start no second
    /// transition. The new screen appears after 0.86 s, while the leaves still cover the menu.
    /// </summary>
    public IEnumerator ChangeScreen(string ScreenName)
    {
        if (PlayerPrefs.GetInt("isSound", 1) == 1)
        {
            planeFan.Play();
        }
        ConstantData.isLeafAnimation = true;
        GameObject SpawnObject = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Leaves", false);
        SpawnObject.transform.SetParent(transform.parent.transform);
        SpawnObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        SpawnObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        SpawnObject.transform.position = Vector3.zero;
        yield return new WaitForSeconds(0.86f);
        if (ScreenName == "LetterSelectionScreen")
        {
            LetterObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "LetterSelection", true);
            LetterObj.GetComponent<RectTransform>().localScale = Vector3.one;
            LetterObj.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
            // The leaf flag stays raised for another 0.5 s after letter selection appears.
            yield return new WaitForSeconds(0.5f);
            ConstantData.isLeafAnimation = false;
        }
        else if (ScreenName == "MainScreen")
        {
            // Going back removes letter selection, shows MainBack and this object again, and hides
            // GamePlayMainBG if it exists. Reactivating this object runs OnEnable again, which
            // restarts the menu music and the locale subscription.
            if (LetterObj != null)
            {
                Destroy(LetterObj);
            }
            if (!transform.parent.parent.Find("MainBack").gameObject.activeSelf)
            {
                transform.parent.parent.Find("MainBack").gameObject.SetActive(true);
            }
            gameObject.SetActive(true);
            if (transform.parent.parent.Find("GamePlayMainBG"))
            {
                transform.parent.parent.Find("GamePlayMainBG").gameObject.SetActive(false);
            }
            if (PlayerPrefs.GetInt("isSound", 1) == 1)
            {
                planesoundPlay();
            }
            ConstantData.isLeafAnimation = false;
        }
        else if (ScreenName == "TouchNumberScreen")
        {
            // Both menu backgrounds are hidden before the mode prefab is spawned at the origin.
            // The close button is parented to the root canvas, and CloseAnim.Location records
            // which mode it closes.
            ObjMainBack.SetActive(false);
            ObjMainscreen.SetActive(false);
            GameObject CurrentObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Mode/TouchNumberMode", true);
            CurrentObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            ObjGamePlayMainBG.SetActive(true);
            GameObject CloseObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "GameplayClose", true);
            CloseObj.transform.SetParent(transform.parent.parent.transform);
            CloseObj.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            CloseObj.SetActive(true);
            CloseAnim.instance.Location = "TouchNumber";
        }
        else if (ScreenName == "FillTheBlankNumberMode")
        {
            ObjMainBack.SetActive(false);
            ObjMainscreen.SetActive(false);
            ObjGamePlayMainBG.SetActive(true);
            GameObject CurrentObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Mode/FillTheBlankMode", true);
            CurrentObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            GameObject CloseObj = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "GameplayClose", true);
            CloseObj.transform.SetParent(transform.parent.parent.transform);
            CloseObj.GetComponent<RectTransform>().localScale = Vector3.one;
            CloseObj.SetActive(true);
            CloseAnim.instance.Location = "FillTheBlank";
        }
    }

    /// <summary>
    /// Blocks input for 0.9 s, plays the click and opens the grown-up screen 0.1 s later.
    /// </summary>
    public void OnSettingButtonClick()
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(0.9f);
            MoreAppBtn.GetComponent<Canvas>().overrideSorting = false;
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick));
            Invoke("animInCallSetting", 0.1f);
        }
    }

    private void animInCallSetting()
    {
        GrownUpSetting = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "GrownUPScreen", true);
        GrownUpSetting.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        animationPopup._instance.popUpInAnimation(GrownUpSetting.transform.Find("MainContent").gameObject);
        Blackbg.SetActive(true);
        // Fades the background alpha from 0 to 0.8 over 0.3 s after a 0.1 s delay, calling
        // changeFade on this object for each step.
        iTween.ValueTo(Blackbg, iTween.Hash("delay", 0.1, "from", 0, "to", 0.8f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "changeFade"));
    }

    void changeFade(float val)
    {
        // White with the tweened alpha, since 255f/255f is 1.
        Blackbg.GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, val);
    }


    /// <summary>
    /// Opens language selection directly, without the input gate, sound or fade used by the other
    /// popups.
    /// </summary>
    public void OnLanguageBtnClick()
    {
        LanguageChange = Stack123.instance.SpawnObjectFromResource("UIScreeens", "SelectLanguage", true);
        LanguageChange.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
    }

    public void OnGiftStickerButtonClick()
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(0.9f);
            MoreAppBtn.GetComponent<Canvas>().overrideSorting = false;
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick));
            Invoke("animInCallSticker", 0.1f);
        }
    }

    private void animInCallSticker()
    {
        StickerCollection = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Toy-StickerCollector", true);
        StickerCollection.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        animationPopup._instance.popUpInAnimation(StickerCollection.transform.Find("MainContent").gameObject);
        Blackbg.SetActive(true);
        // Same fade as the settings popup but over 0.5 s and with no delay.
        iTween.ValueTo(Blackbg, iTween.Hash("from", 0, "to", 0.8f, "time", 0.5f, "onupdatetarget", gameObject, "onupdate", "changeFade"));
    }

    public void LoadSavedModeXml()
    {
        // A copy in persistentDataPath takes priority. Only when there is none is the bundled
        // resource parsed and written there, so later reads see that copy.
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + "reportcardsetting.xml"))
        {
            byte[] file = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + "reportcardsetting.xml");
            string data_as_string = System.Text.Encoding.UTF8.GetString(file, 0, file.Length);
            xdoc_VisibleMode = XDocument.Parse(data_as_string);
        }
        else
        {
            string XMLData = (Resources.Load("DataFiles/reportcardsetting")).ToString();
            xdoc_VisibleMode = XDocument.Parse(XMLData);
            byte[] data = Encoding.UTF8.GetBytes(xdoc_VisibleMode.ToString());
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + "reportcardsetting.xml", data);
        }
    }
    #endregion

    #region Misc_Methods
    /// <summary>
    /// Plays the popup-out animation on the MainContent child of the given popup.
    /// </summary>
    private void animOutCall(GameObject parentObj)
    {
        animationPopup._instance.popUpOutAnimation(parentObj.transform.Find("MainContent").gameObject);
    }

    public void OnClickParticle(GameObject obj)
    {
        // Takes a click particle from the pool and puts it at the centre of the clicked board at
        // scale 1.
        Transform particle = ParticleSpawner.ParticlePool.Spawn("plane_board_click");
        particle.SetParent(obj.transform);
        particle.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        particle.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    public void ClickAnimation(GameObject obj)
    {
        // Only the names box1 to box4 fire the matching btn1 to btn4 trigger on the parent
        // Animator; any other name does nothing.
        if (obj.name == "box1")
        {
            obj.transform.parent.GetComponent<Animator>().SetTrigger("btn1");
        }
        else if (obj.name == "box2")
        {
            obj.transform.parent.GetComponent<Animator>().SetTrigger("btn2");
        }
        else if (obj.name == "box3")
        {
            obj.transform.parent.GetComponent<Animator>().SetTrigger("btn3");
        }
        else if (obj.name == "box4")
        {
            obj.transform.parent.GetComponent<Animator>().SetTrigger("btn4");
        }
    }

    /// <summary>
    /// Plays nothing when button sounds are off. A Delay of 0 plays in the same frame without
    /// yielding; any other value waits first.
    /// </summary>
    public IEnumerator PlayClip(AudioClip CurrentClip, float Delay = 0f)
    {
        if (AudioManager.IsBtnSound)
        {
            if (Delay != 0f)
            {
                yield return new WaitForSeconds(Delay);
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
            else
            {
                GetComponent<AudioSource>().PlayOneShot(CurrentClip);
            }
        }
    }



    /// <summary>
    /// Looks up the plane AudioSource again before playing, so the static field always points at
    /// this object's plane.
    /// </summary>
    public void planesoundPlay()
    {
        if (PlayerPrefs.GetInt("isSound", 1) == 1)
        {
            planeFan = transform.Find("plane").gameObject.GetComponent<AudioSource>();
            planeFan.Play();
        }
    }

    public void planesoundStop()
    {
        // Unlike planesoundPlay, this stops the plane whatever the sound setting.
        planeFan = transform.Find("plane").gameObject.GetComponent<AudioSource>();
        planeFan.Stop();
    }

    /// <summary>
    /// A press starts the 3 s LoadMoreApps timer and a 3 s fill together. A release before then
    /// schedules InvokeMoreAppPopUp, which cancels both, so only a full hold opens the popup.
    /// </summary>
    public void OnMoreAppBtnPointerDown()
    {
        if (!isMoreAppsInScreen)
        {
            BgBlackMoreApps.GetComponent<Canvas>().sortingOrder = 2;
            // A release from the previous hold may still have its reset pending. It is cancelled
            // so it cannot cut off this new hold, and that hold's timer and fill are stopped here
            // instead, so this hold runs its own 3 s.
            if (IsInvoking("InvokeMoreAppPopUp"))
            {
                CancelInvoke("InvokeMoreAppPopUp");
                CancelInvoke("LoadMoreApps");
                Loading2.GetComponent<Image>().DOKill(false);
                Loading2.GetComponent<Image>().fillAmount = 0;
            }
            // Set before the rest of the setup, so a second pointer down during the same hold does
            // nothing.
            isMoreAppsInScreen = true;
            MoreAppBtn.GetComponent<Animator>().SetTrigger("Pressed");
            MoreAppBg = false;
            Invoke("LoadMoreApps", 3f);
            MoreAppBtn.GetComponent<Canvas>().overrideSorting = true;
            Loading1.SetActive(true);
            Loading2.SetActive(true);
            BgBlackMoreApps.SetActive(true);
            // When a full hold finishes, the loaders hide themselves and the fill resets to 0.
            Loading2.GetComponent<Image>().DOFillAmount(1, 3).OnComplete(() =>
            {
                Loading2.gameObject.SetActive(false);
                Loading1.SetActive(false);
                Loading2.GetComponent<Image>().fillAmount = 0;
            });
        }
    }

    /// <summary>
    /// The reset runs 0.15 s after release unless one is already pending. Clearing the flag now
    /// lets a new press start and cancel that pending reset.
    /// </summary>
    public void OnMoreAppBtnPointerUp()
    {
        if (!IsInvoking("InvokeMoreAppPopUp"))
        {
            Invoke("InvokeMoreAppPopUp", 0.15f);
            isMoreAppsInScreen = false;
        }
    }

    void InvokeMoreAppPopUp()
    {
        CancelInvoke("LoadMoreApps");
        // DOKill(false) stops the fill without completing it, so the OnComplete reset does not run
        // and the fill is cleared here instead.
        Loading2.GetComponent<Image>().DOKill(false);
        MoreAppBtn.GetComponent<Animator>().SetTrigger("Normal");
        Loading2.GetComponent<Image>().fillAmount = 0;
        Loading1.SetActive(false);
        Loading2.SetActive(false);
        // After a full hold the popup is open, so the black background stays; after a short hold
        // it is hidden.
        if (!MoreAppBg)
        {
            BgBlackMoreApps.SetActive(false);
        }
        isMoreAppsInScreen = false;
        CancelInvoke("LoadMoreApps");
    }

    /// <summary>
    /// Runs when the 3 s hold finishes, and only once until the next press clears MoreAppBg. The
    /// alert text is set even if its Text object is inactive. The background goes to sorting order
    /// 5 and the popup to 6, so the popup draws above it.
    /// </summary>
    void LoadMoreApps()
    {
        if (!MoreAppBg)
        {
            planesoundStop();
            isMoreAppsInScreen = true;
            MoreAppBg = true;
            AlertMoreApps.GetComponentInChildren<Text>(true).text = "1";
            MoreAppBtn.GetComponent<Animator>().SetTrigger("Normal");
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick));
            HighLightForMore.SetActive(false);
            BgBlackMoreApps.SetActive(true);
            BgBlackMoreApps.GetComponent<Canvas>().sortingOrder = 5;
            GameObject MoreApp = Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreApps", true);
            MoreApp.GetComponent<Canvas>().sortingOrder = 6;
        }
    } 
    #endregion
}
