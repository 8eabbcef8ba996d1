/*
 * Runs a fill-in-the-blank number round. A board shows four consecutive numbers from 1 to 20 with
 * one of them hidden as "?", and four coloured balloons show the hidden number plus three
 * distractors. Start finds the scene objects and calls GenerateNumForBlank, which feeds
 * NumGenerateForBaloon, showOnBaloon and showOnBlanks, while BalloonIdole floats the balloons in.
 * A correct OnAnyBaloonClick sets rightBallonClicked and ConstantData.isCorrectBtnPressed.
 * setNumInBlank then flies that balloon to the blank and activeFalse writes the number in, while
 * checkBalloonColor and BlastAll pop the other balloons and WhenNextButton brings in the Next
 * button. OnNextButtonClick advances the static filledNumCount, which chooses between a reward
 * screen and a fresh round, and OnCloseBaloon returns to the main screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using LannoLin.Controllers;
using System.IO;

/// <summary>
/// Needs an AudioSource on the same object, because PlayClip calls GetComponent&lt;AudioSource&gt;
/// on each play. Start also expects the parent to hold Lion, GameplayClose/Close_Right and
/// wind_leaf, and this object to hold FillBlankNumber, SmallBoard and BloonContainer.
/// </summary>
public class FillTheBlankNum : MonoBehaviour {
  /// <summary>
  /// BlastAll stores each balloon it hides in these four fields, so ActiveBalloonAgain can show
  /// them again next round. Each stays null until its balloon is first blasted.
  /// </summary>
  private GameObject ActiveAgainBallon1;
  private GameObject ActiveAgainBallon2;
  private GameObject ActiveAgainBallon3;
  private GameObject ActiveAgainBallon4;
  /// <summary>
  /// Set only by a correct click, and read by ActiveBalloonAgain, so a new round can only reuse it
  /// after an answer.
  /// </summary>
  private GameObject RightBalloonIs;
  /// <summary>
  /// Tap-hint instance parented under the correct balloon's container. Any balloon click or close
  /// destroys it.
  /// </summary>
  private GameObject ClickHint;
  /// <summary>
  /// GenerateNumForBlank fills this with 1..20, so BlankNumList[k] is k + 1. It must be empty
  /// before each call, or a second fill appends another 1..20.
  /// </summary>
  private List<int> BlankNumList = new List<int>();
  /// <summary>
  /// Filled in Awake and shuffled in place by SuffleBalloonSprite, so its order changes every
  /// round.
  /// </summary>
  public Sprite[] balloon = new Sprite[4];
  /// <summary>
  /// Four ascending consecutive numbers for the board. While unanswered, the slot at randomIndex
  /// holds 0, which showOnBlanks draws as "?".
  /// </summary>
  public List<int> printInBlank = new List<int>();
  /// <summary>
  /// The answer plus three distinct distractors. It must be cleared before NumGenerateForBaloon
  /// runs, since that loop stops at exactly four entries.
  /// </summary>
  public List<int> ListOnBaloon = new List<int>();
  /// <summary>
  /// Base numbers already used for a board, so bases do not repeat. When all 20 have been used it
  /// is emptied and the cycle starts over.
  /// </summary>
  public List<int> AlreadyBlankNumber = new List<int>();
  private GameObject smallBoard;
  private GameObject FillBlankNumber;
  private GameObject GoodJob;
  /// <summary>
  /// Static handle to the first instance; Awake keeps an existing value.
  /// </summary>
  public static FillTheBlankNum instanceFillBlank;
  /// <summary>
  /// Ticks once a second through repeatSayHi. A balloon click or showalphabet resets it.
  /// </summary>
  public int LionIdleCounter = 0;
  private GameObject blankSpace1Obj;
  private GameObject blankSpace2Obj;
  private GameObject blankSpace3Obj;
  private GameObject blankSpace4Obj;

  private GameObject Lion;
  private Text blankSpace1;
  private Text blankSpace2;
  private Text blankSpace3;
  private Text blankSpace4;
  private Text rightBlank;
  private Animator animSpace1;
  private Animator animSpace2;
  private Animator animSpace3;
  private Animator animSpace4;
  public Text numBaloon1;
  public Text numBaloon2;
  public Text numBaloon3;
  public Text numBaloon4;
   private GameObject Confetti;
  private GameObject close_Right;
  public bool CloseUsingEsc = false;
   private Transform Leaf;
  [Header("Balloon")]
  public GameObject balloon1;
  public GameObject balloon2;
  public GameObject balloon3;
  public GameObject balloon4;
  private XDocument xdoc_SettingScreen;
  private XElement[] ReportRecordCount;
   /// <summary>
   /// Text for the four board slots, rebuilt by every showOnBlanks call.
   /// </summary>
   string[] BoardBlankValue;
  /// <summary>
  /// A shared field used as the loop counter by both GenerateNumForBlank and NumGenerateForBaloon.
  /// </summary>
  int i;
  int RandomNum;
  int randomIndex;
  /// <summary>
  /// The hidden number the player must find. SoundTobePlay keeps the same value for the spoken
  /// answer in SetNumber.
  /// </summary>
  int ToFillValue;
  int SoundTobePlay;
  /// <summary>
  /// Set by a correct click. The first SetNumber run that sees it true clears it and plays the
  /// completion sequence, so the sequence runs once per answer.
  /// </summary>
  bool rightBallonClicked = false;
  /// <summary>
  /// True from a correct click until OnNextButtonClick, and it mutes TapOnBoardNum meanwhile.
  /// </summary>
  bool isBlankFilled;
  [Header("FillTheBlank:")]
  public AudioClip AfterTaskComplete;
  public AudioClip BalloonsiTween;
  public AudioClip BalloonBig;
  public AudioClip BlastBalloon1;
  public AudioClip BlastBalloon2;
  public AudioClip BlastBalloon3;
  public AudioClip Goingup;
  public AudioClip positiveParticleSound;
  public AudioClip negativeParticleSound;
  public AudioClip numberFitt;
  public AudioClip AudianceCheers;
  public LocalizedAudioGroup ChooseModenameSound;
  /// <summary>
  /// Static, so it survives this object being destroyed. It counts answered rounds and picks the
  /// reward in OnNextButtonClick.
  /// </summary>
  public static int filledNumCount = 0;
  /// <summary>
  /// Read once, when the class's static fields are first initialized, so later changes to the
  /// screen size are not seen.
  /// </summary>
  public static float aspectRatio = (float)Screen.width / Screen.height;

  /// <summary>
  /// Keeps the first instance as the static handle, clears the correct-answer flag and loads the
  /// four balloon sprites by resource path.
  /// </summary>
  private void Awake () {
    if (instanceFillBlank == null) {
      instanceFillBlank = this;
    }

    ConstantData.isCorrectBtnPressed = false;
    // Each sprite's name matches the last part of its path. checkBalloonColor and BlastAll compare
    // against those names.
    balloon[0] = Resources.Load<Sprite> ("balloonImage/blue");
    balloon[1] = Resources.Load<Sprite> ("balloonImage/purpal");
    balloon[2] = Resources.Load<Sprite> ("balloonImage/red");
    balloon[3] = Resources.Load<Sprite> ("balloonImage/green");
  }

  /// <summary>
  /// isBlankFilled is reset here so board taps speak again whenever the object is re-enabled.
  /// </summary>
  private void OnEnable () {
    isBlankFilled = false;
    LocaleManager.OnLocaleChangedEvent += OnLocaleChanged;
  }

  /// <summary>
  /// Unsubscribing here pairs with OnEnable, so a disabled instance gets no locale events.
  /// </summary>
  private void OnDisable () {
    gamePlaySound.instance.MakeDefaultSoundPool();
    LocaleManager.OnLocaleChangedEvent -= OnLocaleChanged;
  }
  /// <summary>
  /// Swaps the localized voice group, so the next lionSayFillBlank speaks in the new language.
  /// </summary>
  public void OnLocaleChanged (Locale locale) {
    ChooseModenameSound = Resources.Load ("Audio/ModeName-" + locale.languageLocale) as LocalizedAudioGroup;
  }

  /// <summary>
  /// Invoked by name from BalloonIdole, half a second after the balloons start rising.
  /// </summary>
  private void lionSayFillBlank () {
    StartCoroutine(PlayClip(ChooseModenameSound.GetAudioClip("Fill In The Blank")));

  }

  /// <summary>
  /// The order matters: the blank slots and their Animators are looked up before
  /// GenerateNumForBlank calls showOnBlanks, which writes to them.
  /// </summary>
  void Start () {
    Lion = this.transform.parent.Find ("Lion").gameObject;
    Lion.SetActive (true);
    // For example, a 4:3 screen gives about 1.33, which is below 1.5, so the Lion is moved to the
    // fixed position.
    if (aspectRatio < 1.5f) {
      Lion.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (112, -204);
    }
     close_Right=this.transform.parent.transform.Find("GameplayClose/Close_Right").gameObject;
    StartCoroutine (SayingHI ());
    // Starts the idle counter after 2 seconds, then ticks it every second until a correct click or
    // OnNextButtonClick cancels it.
    InvokeRepeating ("repeatSayHi", 2f, 1f);
    // Loaded before any click, because OnAnyBaloonClick reads xdoc_SettingScreen.
    LoadSettingScreenXml();
    FillBlankNumber = this.transform.Find ("FillBlankNumber").gameObject;
    Leaf=gameObject.transform.parent.transform.Find("wind_leaf").transform;
    smallBoard = this.transform.Find ("SmallBoard").gameObject;
    blankSpace1Obj = this.transform.Find ("SmallBoard/BlankSpace11/BlankSpace1").gameObject;
    blankSpace1 = blankSpace1Obj.GetComponent<Text> ();
    animSpace1 = blankSpace1Obj.GetComponent<Animator> ();
    blankSpace2Obj = this.transform.Find ("SmallBoard/BlankSpace22/BlankSpace2").gameObject;
    blankSpace2 = blankSpace2Obj.GetComponent<Text> ();
    animSpace2 = blankSpace2Obj.GetComponent<Animator> ();
    blankSpace3Obj = this.transform.Find ("SmallBoard/BlankSpace33/BlankSpace3").gameObject;
    blankSpace3 = blankSpace3Obj.GetComponent<Text> ();
    animSpace3 = blankSpace3Obj.GetComponent<Animator> ();
    blankSpace4Obj = this.transform.Find ("SmallBoard/BlankSpace44/BlankSpace4").gameObject;
    blankSpace4 = blankSpace4Obj.GetComponent<Text> ();
    animSpace4 = blankSpace4Obj.GetComponent<Animator> ();
    ChooseModenameSound = Resources.Load ("Audio/ModeName-" + Singleton<LocaleManager>.Instance.currentLocale.languageLocale) as LocalizedAudioGroup;
    // Sprites are shuffled and containers re-placed before the numbers are written and the
    // balloons animate in.
    StartCoroutine (SuffleBalloonSprite (balloon));
    GenerateNumForBlank ();
    StartCoroutine (BalloonIdole());
  }

  /// <summary>
  /// At 12 ticks, about 12 seconds without a balloon click, the Lion shows letters and a
  /// motivational clip plays. showalphabet resets the count, so this repeats every 12 ticks.
  /// </summary>
  void repeatSayHi () {
    LionIdleCounter++;
    if (LionIdleCounter == 12) {
      showalphabet ();
     
      gamePlaySound.instance.MotivationalAudio ();
    }
  }

  void showalphabet () {
     StartCoroutine(LionScriptGamePlay.instance.ShowingAlphabests());
    LionIdleCounter = 0;
  }

  /// <summary>
  /// Called by iTween when a balloon's entry tween ends, so the idle Animator starts only after the
  /// balloon has arrived.
  /// </summary>
  private void StartIdleAnim (GameObject BalloonIdleAnim) {
    BalloonIdleAnim.GetComponent<Animator> ().enabled = true;
  }

  /// <summary>
  /// Brings the four balloons up from below, one after another, each with a whoosh sound. It blocks
  /// input for 3 seconds and, while the help flag is unset, adds a tap hint on the correct balloon.
  /// </summary>
  IEnumerator BalloonIdole () {
     // Leftover fireworks from an earlier celebration are removed before the new balloons appear.
     if (transform.parent.Find ("blast_color_fireworks(Clone)")) {
      Destroy(transform.parent.Find("blast_color_fireworks(Clone)").gameObject);
    }
    // MoveFrom starts each balloon at the given local y and moves it to its current spot. The
    // entry delays of 0, 0.33, 0.66 and 0.99 seconds line up with the sounds at 0.5, 0.9, 1.3 and
    // 1.7 seconds.
    iTween.MoveFrom (balloon1, iTween.Hash ("y", -500f, "isLocal", true, "time", 1f, "easeType", iTween.EaseType.easeOutQuad,
      "oncomplete", "StartIdleAnim", "oncompletetarget", gameObject, "oncompleteparams", balloon1));
    StartCoroutine (PlayClip (BalloonsiTween, 0.50f));
    iTween.MoveFrom (balloon2, iTween.Hash ("delay", 0.33f, "y", -552f, "isLocal", true, "time", 1f, "easeType", iTween.EaseType.easeOutQuad,
      "oncomplete", "StartIdleAnim", "oncompletetarget", gameObject, "oncompleteparams", balloon2));
    StartCoroutine (PlayClip (BalloonsiTween, 0.90f));
    iTween.MoveFrom (balloon3, iTween.Hash ("delay", 0.66f, "y", -500f, "isLocal", true, "time", 1f, "easeType", iTween.EaseType.easeOutQuad,
      "oncomplete", "StartIdleAnim", "oncompletetarget", gameObject, "oncompleteparams", balloon3));
    StartCoroutine (PlayClip (BalloonsiTween, 1.30f));
    iTween.MoveFrom (balloon4, iTween.Hash ("delay", 0.99f, "y", -552f, "isLocal", true, "time", 1f, "easeType", iTween.EaseType.easeOutQuad,
      "oncomplete", "StartIdleAnim", "oncompletetarget", gameObject, "oncompleteparams", balloon4));
    StartCoroutine (PlayClip (BalloonsiTween, 1.70f));
    Invoke("lionSayFillBlank", 0.50f);
    gameInputController.instance.DisableInputForDelay(3.0f);
    // Waiting 2.2 seconds lets all four entry tweens (last delay 0.99 s plus 1 s each) finish
    // before the hint is placed.
    yield return new WaitForSeconds (2.2f);
    GameObject HelpObject = null;
    // PlayerPrefs returns 0 when the key is absent, so the hint shows until the first correct
    // answer sets the key to 1.
    if (PlayerPrefs.GetInt ("FilltheblankHelp") == 0) {
      // Walks BloonContainer, then each container, then each balloon, then each balloon child,
      // looking for the Text that shows ToFillValue.
      foreach (Transform balloonnum in this.transform.Find ("BloonContainer").transform) {
        foreach (Transform balloon in balloonnum) {
          foreach (Transform num in balloon) {
            if (num.GetComponent<Text> ().text == ToFillValue.ToString ()) {
              // num.parent.parent is the container one level under BloonContainer, so the hint is
              // parented to the container rather than to the balloon.
              HelpObject = num.parent.parent.gameObject;
            }
          }
        }
      }
    }
    if (HelpObject != null && PlayerPrefs.GetInt ("FilltheblankHelp") == 0) {
      ClickHint = Instantiate (Resources.Load ("UIPrefeb/Mode/hand_click_Parent", typeof (GameObject)) as GameObject);
      ClickHint.transform.SetParent (HelpObject.transform);
      ClickHint.GetComponent<RectTransform>().localScale = Vector3.one;
      ClickHint.GetComponent<RectTransform>().anchoredPosition3D = new Vector2 (50, -35);
      ClickHint.transform.Find ("hand_click").GetComponent<Animator> ().SetTrigger ("HintToTapGift");
    }
  }

  void Update () {
  }

  /// <summary>
  /// Builds the board numbers. It picks an unused base from 1 to 20, adds the three numbers after
  /// it (or before it when the base is above 17), sorts them, and hides one chosen at random.
  /// Callers must clear BlankNumList, printInBlank and ListOnBaloon first.
  /// </summary>
  private void GenerateNumForBlank () {
    for (i = 1; i <= 20; i++) {
      BlankNumList.Add (i);
    }
    bool matchExist = false;
    // Emptied only at exactly 20 entries. Each call adds one entry, so the pool resets after 20
    // rounds.
    if (AlreadyBlankNumber.Count == 20) {
      AlreadyBlankNumber.Clear ();
    }
    // Retries random picks until it finds a base not in AlreadyBlankNumber. At least one is always
    // free, because a full list was cleared just above.
    while (!matchExist) {
      RandomNum = Random.Range (0, BlankNumList.Count);
      if (!AlreadyBlankNumber.Contains (BlankNumList[RandomNum])) {
        matchExist = true;
        printInBlank.Add (BlankNumList[RandomNum]);
        AlreadyBlankNumber.Add (BlankNumList[RandomNum]);
      }
    }
    // Example: base 18 gives 18, 17, 16, 15, which sorts to 15..18. Base 17 gives 17..20. So every
    // value stays within 1..20.
    for (i = 1; i < 4; i++) {
      if (BlankNumList[RandomNum] > 17) {
        printInBlank.Add (BlankNumList[RandomNum] - i);
      } else {
        printInBlank.Add (BlankNumList[RandomNum] + i);
      }
    }
    printInBlank.Sort ();
    // Random.Range with int arguments excludes the maximum, so this picks slot 0, 1, 2 or 3.
    randomIndex = Random.Range (0, 4);
    ToFillValue = printInBlank[randomIndex];
    SoundTobePlay = printInBlank[randomIndex];
    // 0 marks the hidden slot. activeFalse puts ToFillValue back here once the answer lands.
    printInBlank[randomIndex] = 0;
    NumGenerateForBaloon ();
    showOnBlanks ();

  }
  /// <summary>
  /// Builds the four balloon numbers: the answer plus three distinct random numbers of the same
  /// digit count. For example, answer 7 draws from 1..9, and answer 14 draws from 10..20.
  /// </summary>
  private void NumGenerateForBaloon () {
    ListOnBaloon.Add (ToFillValue);
    // Ends once the list holds four entries. The inner loops retry until they find a number not
    // already present, so the list never holds duplicates.
    for (i = 0; ListOnBaloon.Count != 4; i++) {
      bool numMatchExist = false;
      if (ToFillValue < 10) {
        while (!numMatchExist) {
          int randomNum = UnityEngine.Random.Range (1, 10);
          if (!ListOnBaloon.Contains (randomNum)) {
            numMatchExist = true;
            ListOnBaloon.Add (randomNum);
          }
        }
      } else {
        while (!numMatchExist) {
          int randomNum = UnityEngine.Random.Range (10, 21);
          if (!ListOnBaloon.Contains (randomNum)) {
            numMatchExist = true;
            ListOnBaloon.Add (randomNum);
          }
        }
      }
    }
    showOnBaloon ();
  }

  /// <summary>
  /// Sorts, then spreads the values over the balloons in a fixed shuffle. Example: sorted {3, 7, 8,
  /// 9} puts 8 on balloon1, 3 on balloon2, 9 on balloon3 and 7 on balloon4.
  /// </summary>
  private void showOnBaloon () {
    ListOnBaloon.Sort ();
    numBaloon1.text = ListOnBaloon[2].ToString ();
    numBaloon2.text = ListOnBaloon[0].ToString ();
    numBaloon3.text = ListOnBaloon[3].ToString ();
    numBaloon4.text = ListOnBaloon[1].ToString ();
  }

  /// <summary>
  /// Writes the four board slots. The "?" slot becomes rightBlank with its Animator on and its
  /// Button off; number slots keep a working Button and run SetNumber. After activeFalse fills the
  /// blank, every slot takes the number branch, and rightBlank keeps pointing at the slot that was
  /// blank.
  /// </summary>
  private void showOnBlanks () {

    BoardBlankValue = new string[printInBlank.Count];
    for (int j = 0; j < 4; j++) {
      // printInBlank always holds four entries, so the fixed bound of 4 matches its length.
      if (printInBlank[j] == 0) {
        BoardBlankValue[j] = "?";
      } else {
        BoardBlankValue[j] = printInBlank[j].ToString ();
      }
    }

    string str = BoardBlankValue[0];
    blankSpace1.text = str;
    if (str == "?") {
      rightBlank = blankSpace1;
      blankSpace1.color = new Color (1, 0.03137255f, 0.41960785f, 1);
      blankSpace1.transform.GetComponent<Animator> ().enabled = true;
      blankSpace1.GetComponent<Button> ().enabled = false;
    } else {
      blankSpace1.GetComponent<Button> ().enabled = true;
      blankSpace1.color = new Color (0.4392157f, 0.16470589f, 0.16078432f, 1);
      StartCoroutine (SetNumber (blankSpace1));
    }
    str = BoardBlankValue[1];
    blankSpace2.text = str;
    if (str == "?") {
      rightBlank = blankSpace2;
      blankSpace2.color = new Color (1, 0.03137255f, 0.41960785f, 1);
      blankSpace2.transform.GetComponent<Animator> ().enabled = true;
      blankSpace2.GetComponent<Button> ().enabled = false;
    } else {
      blankSpace2.GetComponent<Button> ().enabled = true;
      blankSpace2.color = new Color (0.4392157f, 0.16470589f, 0.16078432f, 1);
      StartCoroutine (SetNumber (blankSpace2));
    }
    str = BoardBlankValue[2];
    blankSpace3.text = str;
    if (str == "?") {
      rightBlank = blankSpace3;
      blankSpace3.color = new Color (1, 0.03137255f, 0.41960785f, 1);
      blankSpace3.transform.GetComponent<Animator> ().enabled = true;
      blankSpace3.GetComponent<Button> ().enabled = false;
    } else {
      blankSpace3.GetComponent<Button> ().enabled = true;
      blankSpace3.color = new Color (0.4392157f, 0.16470589f, 0.16078432f, 1);
      StartCoroutine (SetNumber (blankSpace3));
    }
    str = BoardBlankValue[3];
    blankSpace4.text = str;
    if (str == "?") {
      rightBlank = blankSpace4;
      blankSpace4.color = new Color (1, 0.03137255f, 0.41960785f, 1);
      blankSpace4.transform.GetComponent<Animator> ().enabled = true;
      blankSpace4.GetComponent<Button> ().enabled = false;
    } else {
      blankSpace4.GetComponent<Button> ().enabled = true;
      blankSpace4.color = new Color (0.4392157f, 0.16470589f, 0.16078432f, 1);
      StartCoroutine (SetNumber (blankSpace4));
    }
  }

  /// <summary>
  /// Speaks the tapped board number when button sounds are on. It stays silent on the "?" slot and
  /// after the blank is filled, but input is paused for 0.6 seconds either way.
  /// </summary>
  public void TapOnBoardNum (Text NumberInBlank) {
    gameInputController.instance.DisableInputForDelay(0.6f);
    if (!isBlankFilled) {
      if (NumberInBlank.text != "?") {
        if (AudioManager.IsBtnSound) {
          gamePlaySound.instance.numSound (int.Parse (NumberInBlank.text), 0f, false);
        }
      }
    }
  }

  /// <summary>
  /// Runs for every number slot each time showOnBlanks draws it. Only the first run after a correct
  /// click plays the full sequence: the spoken answer, the fitting effect on rightBlank, the four
  /// slots dancing one after another, the cheer, the task-complete music and the Lion's
  /// celebration. Each run then resets its slot's transform.
  /// </summary>
  IEnumerator SetNumber (Text setTextTransform) {
    if (rightBallonClicked) {
      // Cleared before the first yield, so the other slots started in the same showOnBlanks call
      // skip the sequence.
      rightBallonClicked = false;
      yield return new WaitForSeconds(1f);
      gamePlaySound.instance.numSound (SoundTobePlay, 0f, true);
      // When XmlHandler.instance.isBothSelected is set, the effect waits 2.4 seconds instead of
      // 0.2 seconds after the spoken answer.
      if (XmlHandler.instance.isBothSelected) {
        yield return new WaitForSeconds (2.4f);
      } else {
        yield return new WaitForSeconds (0.2f);
      }
      Transform selected_Num = ParticleSpawner.ParticlePool.Spawn ("number_fitt");
      selected_Num.SetParent (rightBlank.transform);
      selected_Num.localPosition = new Vector3 (0, 50, 0);
      selected_Num.localScale = new Vector3 (1, 1, 1);
      StartCoroutine (PlayClip (numberFitt));

      animSpace1.enabled = true;
      animSpace1.SetTrigger ("LetterCompleteDance");
      yield return new WaitForSeconds (0.2f);
      animSpace2.enabled = true;
      animSpace2.SetTrigger ("LetterCompleteDance");
      yield return new WaitForSeconds (0.5f);
      StartCoroutine (PlayClip (AudianceCheers, 0.8f));
      animSpace3.enabled = true;
      animSpace3.SetTrigger ("LetterCompleteDance");
      yield return new WaitForSeconds (0.15f);
      animSpace4.enabled = true;
      animSpace4.SetTrigger ("LetterCompleteDance");
      yield return new WaitForSeconds (0.5f);
      StartCoroutine (BgmusicChange.instance.TaskComplete ("Common"));
      yield return new WaitForSeconds (1.2f);
       StartCoroutine(LionScriptGamePlay.instance.OnCompleteAnimation());
    }
    setTextTransform.transform.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (0, 0, 0);
    setTextTransform.transform.GetComponent<RectTransform>().localScale = new Vector3 (1, 1, 1);
    setTextTransform.transform.GetComponent<RectTransform>().localRotation = new Quaternion (0, 0, 0, 0);
    rightBallonClicked = false;
  }

  /// <summary>
  /// Handles a balloon tap by reading the number on its NumberOnBaloon child. A match with
  /// ToFillValue, before the round is answered and while input is allowed, starts the
  /// correct-answer chain. Any other tap shows wrong-answer feedback, but only while input is
  /// allowed.
  /// </summary>
  public void OnAnyBaloonClick (GameObject clickedBaloonObj) {
    LionIdleCounter = 0;
    if (ClickHint != null)
      Destroy (ClickHint);
    int NumToFill = int.Parse(clickedBaloonObj.transform.Find ("NumberOnBaloon").gameObject.GetComponent<Text> ().text);
    if (NumToFill == ToFillValue && !ConstantData.isCorrectBtnPressed && gameInputController.instance.canInput)
     {
      // Input stays blocked for 4 seconds, so the fly-in and blasts cannot be interrupted by more
      // taps.
      gameInputController.instance.DisableInputForDelay(4.0f);
      PlayerPrefs.SetInt("FilltheblankHelp",1);
      // Logs the answer to the report file only when the settings XML has GenerateReportcard set
      // to "on".
      if (xdoc_SettingScreen.Element("ReportCardData").Element("GenerateReportcard").Value == "on")
	  {
		  saveData (NumToFill.ToString ());
	  }
	  rightBallonClicked = true;
      RightBalloonIs = clickedBaloonObj;
      isBlankFilled = true;
      StartCoroutine(LionScriptGamePlay.instance.HappyJumping());
      CancelInvoke ("repeatSayHi");
      clickedBaloonObj.transform.GetComponent<Animator> ().SetTrigger ("Click");
		// Moving the container to the end of its parent's children draws it above the other
		// balloons in the UI.
		clickedBaloonObj.transform.parent.transform.SetAsLastSibling ();
      StartCoroutine (PlayClip  (positiveParticleSound));
      StartCoroutine (checkBalloonColor (clickedBaloonObj));
      // This flag blocks any further correct click until OnNextButtonClick clears it.
      ConstantData.isCorrectBtnPressed = true;
      StartCoroutine (setNumInBlank (clickedBaloonObj));
    } else {
      if (gameInputController.instance.canInput)
      {
        StartCoroutine(LionScriptGamePlay.instance.WrongClick());
        // The short 0.7 second input pause spaces out repeated wrong taps while the wobble and
        // particles play.
        gameInputController.instance.DisableInputForDelay(0.7f);
        clickedBaloonObj.transform.GetComponent<Animator>().SetTrigger("WrongBalloon");
        Transform whipFX = ParticleSpawner.ParticlePool.Spawn("whip_particle");
        whipFX.SetParent(clickedBaloonObj.transform);
        whipFX.localPosition = new Vector3(0f, 10f, 0.0f);
        whipFX.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Transform balloonBackParticle = ParticleSpawner.ParticlePool.Spawn("balloon_back");
        balloonBackParticle.SetParent(clickedBaloonObj.transform);
        balloonBackParticle.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        balloonBackParticle.localScale = new Vector3(1f, 1f, 1f);
        StartCoroutine(PlayClip(negativeParticleSound));
        rightBallonClicked = false;
      }

    }
  }

  /// <summary>
  /// After 0.7 seconds, inflates the chosen balloon and starts BlastAll with its colour name. A
  /// sprite name other than the four loaded ones starts no blast, and so no Next button.
  /// </summary>
  IEnumerator checkBalloonColor (GameObject colorBalloon) {
    yield return new WaitForSeconds (0.7f);
    colorBalloon.transform.GetComponent<Animator> ().SetTrigger ("RightBalloonClick");
    StartCoroutine (PlayClip (BalloonBig));
    Transform ballonClicked = ParticleSpawner.ParticlePool.Spawn ("balloon_air_blow");
    ballonClicked.SetParent (colorBalloon.transform);
    ballonClicked.localPosition = new Vector3 (0, 0, 0);
    ballonClicked.localScale = new Vector3 (1, 1, 1);
    if (colorBalloon.transform.GetComponent<Image> ().sprite.name == "red") {
      StartCoroutine (BlastAll ("red"));
    } else if (colorBalloon.transform.GetComponent<Image> ().sprite.name == "blue") {
      StartCoroutine (BlastAll ("blue"));
    } else if (colorBalloon.transform.GetComponent<Image> ().sprite.name == "purpal") {
      StartCoroutine (BlastAll ("purpal"));
    } else if (colorBalloon.transform.GetComponent<Image> ().sprite.name == "green") {
      StartCoroutine (BlastAll ("green"));
    }
  }

  /// <summary>
  /// Shows the selection effect, waits 2 seconds, then tweens the balloon's container to 0.75 world
  /// units above rightBlank. activeFalse fires at 0.45 seconds of the 0.65 second flight, and the
  /// board effect plays 1.5 seconds after that.
  /// </summary>
  IEnumerator setNumInBlank (GameObject BalloonToFly) {
    Transform selected_Num = ParticleSpawner.ParticlePool.Spawn ("balloon_select_effect");
    selected_Num.SetParent (BalloonToFly.transform);
    selected_Num.localPosition = new Vector3 (0, 0, 0);
    selected_Num.localScale = new Vector3 (1, 1, 1);
	yield return new WaitForSeconds (2.0f);
	// The target is read after the wait, so it uses rightBlank as set by the most recent
	// showOnBlanks.
	Vector3 FlyLocation = rightBlank.transform.position;
    // backToContainer turns this Animator back on at tween start to play scaleDown.
    BalloonToFly.GetComponent<Animator>().enabled = false;
    StartCoroutine (PlayClip (Goingup,0.1f));
    iTween.MoveTo (BalloonToFly.transform.parent.gameObject, iTween.Hash ("x", FlyLocation.x, "y", FlyLocation.y + 0.75f, "z", FlyLocation.z, "time", 0.65f, "onstart", "backToContainer", "onstarttarget", gameObject, "onstartparams", BalloonToFly));
    yield return new WaitForSeconds (0.45f);
    activeFalse (BalloonToFly);
    yield return new WaitForSeconds (1.5f);
    StartCoroutine (PlayClip (AfterTaskComplete));
    Transform board_particle = ParticleSpawner.ParticlePool.Spawn ("white_board_effect");
    board_particle.SetParent (smallBoard.transform);
    board_particle.localPosition = new Vector3 (0f, 0f, 0.0f);
    board_particle.localScale = new Vector3 (1, 1, 1);
  }

  private void backToContainer (GameObject SetBalloonAgain) {
    SetBalloonAgain.GetComponent<Animator> ().enabled = true;
    SetBalloonAgain.GetComponent<Animator> ().SetTrigger ("scaleDown");
  }

  /// <summary>
  /// Puts the answer into its slot and redraws the board, which starts SetNumber on all four slots
  /// and with it the completion sequence. Then it hides the balloon with scale 1 and Animator off,
  /// ready for ActiveBalloonAgain, stops the leaves and adds confetti.
  /// </summary>
  private void activeFalse (GameObject BalloonOFF) {
    printInBlank[randomIndex] = ToFillValue;
    showOnBlanks ();
    BalloonOFF.SetActive (false);
    BalloonOFF.GetComponent<Animator> ().enabled = false;
    BalloonOFF.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
     stopEmmit(Leaf);
     Confetti=Instantiate(Resources.Load("Particles/UIparticle/confetti")) as GameObject;
     Confetti.transform.SetParent(gameObject.transform);
     Confetti.GetComponent<RectTransform>().localScale=Vector3.one;
     Confetti.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 388,0);
  }

  /// <summary>
  /// Stops the particle system on g and on each direct child. Every one of them must carry a
  /// ParticleSystem, or GetComponent yields null and Stop throws.
  /// </summary>
  void stopEmmit (Transform g) {
    ParticleSystem PS = g.GetComponent<ParticleSystem> ();
    PS.Stop ();
    foreach (Transform child in g) {
      PS = child.GetComponent<ParticleSystem> ();
      PS.Stop ();
    }
  }

  /// <summary>
  /// After 1.1 seconds, hides every balloon whose sprite differs from the chosen colour, checking
  /// balloon1, balloon4, balloon3 and balloon2 with extra gaps of 0.1, 0.25, 0.55 and 0.4 seconds.
  /// Each hidden balloon gets a colour-matched blast. SuffleBalloonSprite gives each balloon a
  /// different sprite, so three balloons are blasted.
  /// </summary>
  IEnumerator BlastAll (string ballooncolor) {
    yield return new WaitForSeconds (1.1f);
    string currBallooncolor = balloon1.transform.GetComponent<Image> ().sprite.name;
    if (currBallooncolor != ballooncolor) {
      yield return new WaitForSeconds (0.1f);
		ActiveAgainBallon1 = balloon1;
      ActiveAgainBallon1.SetActive (false);
      StartCoroutine (PlayClip (BlastBalloon1));
      Transform blast_balloon = ParticleSpawner.ParticlePool.Spawn ("balloon_blast_" + currBallooncolor);
      blast_balloon.position = balloon1.transform.position;

    }
    currBallooncolor = balloon4.transform.GetComponent<Image> ().sprite.name;
    if (currBallooncolor != ballooncolor) {
      yield return new WaitForSeconds (0.25f);
		ActiveAgainBallon4 = balloon4;
		ActiveAgainBallon4.SetActive(false);
      StartCoroutine (PlayClip (BlastBalloon2));
      Transform blast_balloon = ParticleSpawner.ParticlePool.Spawn ("balloon_blast_" + currBallooncolor);
      blast_balloon.position = balloon4.transform.position;
    }
    currBallooncolor = balloon3.transform.GetComponent<Image> ().sprite.name;
    if (currBallooncolor != ballooncolor) {
      yield return new WaitForSeconds (0.55f);
		ActiveAgainBallon3 = balloon3;
		ActiveAgainBallon3.SetActive(false);
      StartCoroutine (PlayClip (BlastBalloon2));
      Transform blast_balloon = ParticleSpawner.ParticlePool.Spawn ("balloon_blast_" + currBallooncolor);
      blast_balloon.position = balloon3.transform.position;
    }
    currBallooncolor = balloon2.transform.GetComponent<Image> ().sprite.name;
    if (currBallooncolor != ballooncolor) {
      yield return new WaitForSeconds (0.4f);
		ActiveAgainBallon2 = balloon2;
		ActiveAgainBallon2.SetActive(false);
		StartCoroutine (PlayClip (BlastBalloon3));
      Transform blast_balloon = ParticleSpawner.ParticlePool.Spawn ("balloon_blast_" + currBallooncolor);
      blast_balloon.position = balloon2.transform.position;
    }
	
    yield return new WaitForSeconds (2);
    // Started by name, 2 seconds after the last blast.
    StartCoroutine ("WhenNextButton");
  }

	/// <summary>
	/// After 3 seconds, allows CloseAnim to go next and slides the Next button in. The button is
	/// looked up again after each wait, since it may be gone by then.
	/// </summary>
	IEnumerator WhenNextButton(){

    yield return new WaitForSeconds(3f);  
    CloseAnim.instance.CanNext=true;
    if (transform.parent.Find("GameplayClose/NextButton")) {
      iTween.MoveTo(transform.parent.Find("GameplayClose/NextButton").gameObject, iTween.Hash("y", -4f, "speed", 2.2f,
        "oncomplete", "onNextButtonPositionSet", "oncompletetarget", gameObject));
      yield return new WaitForSeconds(2f);
      if (transform.parent.Find("GameplayClose/NextButton")) {
        transform.parent.Find("GameplayClose/NextButton").gameObject.GetComponent<Animator>().SetTrigger("NextHighlight");
		}
	}

  }

	/// <summary>
	/// iTween callback that pins the Next button's anchored x to -65.5 and keeps the y the tween
	/// reached.
	/// </summary>
	void onNextButtonPositionSet(){
        if (transform.parent.Find("GameplayClose/NextButton"))
        {
            transform.parent.Find("GameplayClose/NextButton").GetComponent<RectTransform>().anchoredPosition = new Vector2(-65.5f, transform.parent.Find("GameplayClose/NextButton").GetComponent<RectTransform>().anchoredPosition.y);
          
        }

    }
 
  /// <summary>
  /// Runs once from Start, showing the Lion's letters 1.5 seconds in, before the repeating idle
  /// timer begins.
  /// </summary>
  IEnumerator SayingHI () {
    yield return new WaitForSeconds (1.5f);
     StartCoroutine(LionScriptGamePlay.instance.ShowingAlphabests());
  }

  /// <summary>
  /// Leaves the mode: clears fireworks and any hidden GoodJob overlay, restarts the leaves, asks
  /// MainScreen to switch, sets the Lion to idle, and after 0.86 seconds hides the Lion and
  /// destroys this object.
  /// </summary>
  public IEnumerator OnCloseBaloon () {
    gameInputController.instance.DisableInputForDelay(2.0f);
    if (GoodJob != null) {
      if (transform.parent.Find ("GamePlayMainBG/blast_color_fireworks(Clone)")) {
        Destroy(transform.parent.Find("GamePlayMainBG/blast_color_fireworks(Clone)").gameObject);
      }
    }
    if (GoodJob != null && transform.Find ("FillTheBlankMode")) {
      if (!transform.Find ("FillTheBlankMode").gameObject.activeSelf) {
        StopCoroutine (GoodJobScript.instance.onNext ());
		// After an Esc close, filledNumCount steps forward, wrapping from 7 to 0.
		if (CloseUsingEsc) {
			if (filledNumCount == 7) {
				filledNumCount = 0;
			} else {
				filledNumCount++;
			}
			CloseUsingEsc = false;
		}
		Destroy(GoodJob);
      }
    }
    startEmmit (Leaf);
    gameObject.SetActive(true);
    StartCoroutine(MainScreen.instance.ChangeScreen("MainScreen"));
    if (ClickHint != null)
      Destroy (ClickHint);
    StartCoroutine(LionScriptGamePlay.instance.Idol());
    yield return new WaitForSeconds (0.86f);
    Lion.SetActive (false);
     Destroy(gameObject);	
  }

  /// <summary>
  /// Re-shows the correctly answered balloon and any balloon BlastAll hid. It relies on
  /// RightBalloonIs being set by an earlier correct click.
  /// </summary>
  void ActiveBalloonAgain () {
    RightBalloonIs.SetActive (true);
    if (ActiveAgainBallon1 != null) {
      if (!(ActiveAgainBallon1.activeSelf || ActiveAgainBallon1 == null)) {
        ActiveAgainBallon1.SetActive (true);
      }
    }
    if (ActiveAgainBallon2 != null) {
      if (!(ActiveAgainBallon2.activeSelf || ActiveAgainBallon2 == null)) {
        ActiveAgainBallon2.SetActive (true);
      }
    }
    if (ActiveAgainBallon3 != null) {
      if (!(ActiveAgainBallon3.activeSelf || ActiveAgainBallon3 == null)) {
        ActiveAgainBallon3.SetActive (true);
      }
    }
    if (ActiveAgainBallon4 != null) {
      if (!(ActiveAgainBallon4.activeSelf || ActiveAgainBallon4 == null)) {
        ActiveAgainBallon4.SetActive (true);
      }
    }
  }
  /// <summary>
  /// Restarts the particle system on g and on each direct child. As with stopEmmit, each of them
  /// needs a ParticleSystem.
  /// </summary>
  void startEmmit (Transform g) {
    ParticleSystem PS = g.GetComponent<ParticleSystem> ();
    PS.Play ();
    foreach (Transform child in g) {
      PS = child.GetComponent<ParticleSystem> ();
      PS.Play ();
    }
  }

  //GoodJob:
  private void GoodJobDestroy () {
    Destroy (GoodJob);
  }
  /// <summary>
  /// Moves to the next step. It resets the board state, clears any sticker, GoodJob or gift
  /// overlay, then branches on filledNumCount. Traced from 0: 1 GoodJob, 2 new round, 3 sticker, 4
  /// new round, 5 GoodJob, 6 new round, 7 gift box; clearing the gift box sets the count to 0,
  /// which starts a new round.
  /// </summary>
  public IEnumerator OnNextButtonClick () {
    gameInputController.instance.DisableInputForDelay(1.5f);
    CancelInvoke ("repeatSayHi");
    // The board and number panel are parked off to the right; the new-round branch tweens them
    // back to local x 69 and 0.
    smallBoard.GetComponent<RectTransform>().anchoredPosition = new Vector2(1450, 90);
    FillBlankNumber.GetComponent<RectTransform>().anchoredPosition = new Vector2(1360, 0);
	Destroy (Confetti);
	startEmmit (Leaf);
    filledNumCount++;
    ConstantData.isCorrectBtnPressed = false;
    isBlankFilled = false;
    animSpace1.SetTrigger ("BackToIdle");
    animSpace1.enabled = false;
    animSpace2.SetTrigger ("BackToIdle");
    animSpace2.enabled = false;
    animSpace3.SetTrigger ("BackToIdle");
    animSpace3.enabled = false;
    animSpace4.SetTrigger ("BackToIdle");
    animSpace4.enabled = false;
    yield return new WaitForSeconds (0.2f);
    // After a sticker screen, the balloon container is toggled off and on before the overlay is
    // destroyed and the music resumes.
    if (this.transform.parent.transform.Find ("StickerCollect")) {
      this.gameObject.SetActive (true);
      this.transform.Find ("BloonContainer").gameObject.SetActive (false);
      this.transform.Find ("BloonContainer").gameObject.SetActive (true);
      Destroy (this.transform.parent.transform.Find ("StickerCollect").gameObject);
      StartCoroutine (BgmusicChange.instance.StartPlayAgain ());
	  StartCoroutine ("CloseRightEnable");
	}else if (GoodJob != null){
		FillBlankNumber.SetActive(true);
		iTween.MoveTo(GoodJob, iTween.Hash("delay",1.88f,"x",-30, "time", 3.4f,"easetype",iTween.EaseType.linear,
				"oncomplete", "GoodJobDestroy", "oncompletetarget", gameObject));
		if (transform.parent.Find ("GamePlayMainBG/blast_color_fireworks(Clone)")) {
			Destroy(transform.parent.Find("GamePlayMainBG/blast_color_fireworks(Clone)").gameObject);
    }
    StartCoroutine (BgmusicChange.instance.StartPlayAgain ());
    GoodJob.transform.Find ("good_job").GetComponent<Canvas> ().sortingOrder = 2;
    this.transform.Find ("SmallBoard").gameObject.SetActive (true);
    StartCoroutine ("CloseRightEnable");
    this.transform.Find ("BloonContainer").gameObject.SetActive (true);
  	} else if (this.transform.parent.transform.Find ("GiftBox")) {
      this.gameObject.SetActive (true);
      this.transform.Find ("BloonContainer").gameObject.SetActive (false);
      this.transform.Find ("BloonContainer").gameObject.SetActive (true);
      ConstantData.isGiftBoxPressed = false;

      Destroy (this.transform.parent.transform.Find ("GiftBox").gameObject);
      StartCoroutine (BgmusicChange.instance.StartPlayAgain ());
      StartCoroutine ("CloseRightEnable");
      // Leaving the gift box restarts the reward cycle. With the count at 0, the branch below
      // builds a new round.
      filledNumCount = 0;
    }
    // The sticker and gift-box branches disable this object after spawning the screen. The next
    // Next click finds that screen under the parent and removes it.
    if (filledNumCount == 3) {
      StartCoroutine(LionScriptGamePlay.instance.Idol());
      GameObject item = Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "StickerCollect", true);
      item.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
      close_Right.SetActive(false);
      this.gameObject.SetActive(false);
    }else if (filledNumCount == 1 || filledNumCount == 5) {
      gameInputController.instance.DisableInputForDelay(3.0f);
	StartCoroutine(LionScriptGamePlay.instance.Idol());
	GoodJob = Instantiate (Resources.Load ("UIPrefeb/Mode/GoodJob", typeof (GameObject)) as GameObject);
      GoodJob.transform.SetParent (transform);
      GoodJob.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
      GoodJob.GetComponent<RectTransform>().localScale=Vector3.one;
      GoodJob.transform.Find ("good_job").GetComponent<Canvas> ().sortingOrder = 4;
      this.transform.Find ("FillBlankNumber").gameObject.SetActive (false);
      this.transform.Find ("SmallBoard").gameObject.SetActive (false);
      this.transform.Find ("BloonContainer").gameObject.SetActive (false);
      close_Right.SetActive(false);
      // Toggling the new overlay off and on makes it go through its activation again.
      GoodJob.SetActive (false);
      GoodJob.SetActive (true);
    } else if (filledNumCount == 7) {
      StartCoroutine(LionScriptGamePlay.instance.Idol());
      GameObject item = Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "GiftBox", true);
      item.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
      close_Right.SetActive (false);
      this.gameObject.SetActive (false);
    } else {
      gameInputController.instance.DisableInputForDelay(4.0f);
	  // New round: shuffle sprites and reset containers, clear all three number lists, and build
	  // fresh numbers before the balloons come back.
	  StartCoroutine (SuffleBalloonSprite (balloon));
      printInBlank.Clear ();
      BlankNumList.Clear ();
      ListOnBaloon.Clear ();
      GenerateNumForBlank ();
      yield return new WaitForSeconds (1f);
      balloon1.GetComponent<Animator> ().enabled = false;
      balloon2.GetComponent<Animator> ().enabled = false;
      balloon3.GetComponent<Animator> ().enabled = false;
      balloon4.GetComponent<Animator> ().enabled = false;
       StartCoroutine(LionScriptGamePlay.instance.TrasactionScreen());
      yield return new WaitForSeconds (0.89f);
      // The board and number panel slide back in over 2.55 seconds. The 2.6 second wait below lets
      // that finish before the balloons reappear.
      if (smallBoard != null) {
        iTween.MoveTo (smallBoard, iTween.Hash ("x", 69, "time", 2.55f, "easetype", iTween.EaseType.linear, "isLocal", true));
        iTween.MoveTo (FillBlankNumber, iTween.Hash ("x", 0, "time", 2.55f, "easetype", iTween.EaseType.linear, "isLocal", true));
		gamePlaySound.instance.TriggerAnimation ();
      }
      yield return new WaitForSeconds(2.6f);
      InvokeRepeating ("repeatSayHi", 2f, 1f);
      // The balloons are re-shown before BalloonIdole, so its entry tweens act on active objects.
      ActiveBalloonAgain ();
      StartCoroutine (BalloonIdole ());
    }

  }
  /// <summary>
  /// Shows the close button again 5 seconds after an overlay is cleared, if it still exists.
  /// </summary>
  IEnumerator CloseRightEnable(){
    yield return new WaitForSeconds(5f);
    if(close_Right!=null)
    {
      close_Right.SetActive(true);
    }
  }
  /// <summary>
  /// Fisher-Yates shuffle of the sprite array in place, so each of the four balloons gets a
  /// different colour. It also puts the four containers back at x -250, -90, 70 and 230, undoing
  /// the fly-in move from setNumInBlank.
  /// </summary>
  public IEnumerator SuffleBalloonSprite (Sprite[] balloonSprites) {
    balloon1.transform.GetComponent<Animator> ().SetBool ("UPanim", true);
    balloon3.transform.GetComponent<Animator> ().SetBool ("UPanim", true);
    for (int i = 0; i < balloonSprites.Length; i++) {
      int randomIndex = Random.Range (i, balloonSprites.Length);
      Sprite temp = balloonSprites[i];
      balloonSprites[i] = balloonSprites[randomIndex];
      balloonSprites[randomIndex] = temp;
    }
    balloon1.transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (-250, 0);
    balloon2.transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (-90, 0);
    balloon3.transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (70, 0);
    balloon4.transform.parent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3 (230, 0);
    balloon1.GetComponent<Image> ().sprite = balloonSprites[0];
    balloon2.GetComponent<Image> ().sprite = balloonSprites[1];
    balloon3.GetComponent<Image> ().sprite = balloonSprites[2];
    balloon4.GetComponent<Image> ().sprite = balloonSprites[3];

    yield return new WaitForSeconds (0f);
  }

  /// <summary>
  /// Plays a clip once on this object's AudioSource when button sounds are on. The setting is
  /// checked before the optional delay, and a delay of 0 plays at once.
  /// </summary>
  IEnumerator PlayClip (AudioClip CurrentClip, float Delay = 0) {
    if (AudioManager.IsBtnSound) {
      if (Delay != 0) {
        yield return new WaitForSeconds (Delay);
        this.GetComponent<AudioSource> ().PlayOneShot (CurrentClip);
      } else {
        this.GetComponent<AudioSource> ().PlayOneShot (CurrentClip);
      }

    }
  }
  /// <summary>
  /// Appends a Character record with the answer, date, time and mode "FillBlank" to
  /// Tracing_Data.xml under persistentDataPath. It creates the file with a Resources root when
  /// XMLParser.fileExists reports it absent.
  /// </summary>
  public void saveData (string LetterChar) {
	string tempData = "Tracing_Data";
	if (!XMLParser.fileExists (tempData + ".xml")) {
		XDocument xmlDocument = new XDocument ();
		XElement rootxElement = new XElement ("Resources");
		XElement childElement = new XElement ("Character");
		XAttribute childAttribute = new XAttribute ("Name", LetterChar);
		// Dates use day-month-year; times use a 12-hour clock with the AM/PM designator.
		string saveData = System.DateTime.Now.ToString ("dd-MM-yyyy");
		string saveTime = System.DateTime.Now.ToString ("hh:mm:ss tt");
		XAttribute time = new XAttribute ("time", saveTime);
		XAttribute date = new XAttribute ("date", saveData);
		XAttribute SaveWhichScreen = new XAttribute ("mode", "FillBlank");
		childElement.Add (childAttribute);
		childElement.Add (date);
		childElement.Add (time);
		childElement.Add (SaveWhichScreen);
		rootxElement.Add (childElement);
		xmlDocument.Add (rootxElement);
		byte[] dataAsBytes = System.Text.Encoding.UTF8.GetBytes (xmlDocument.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/" + tempData + ".xml", dataAsBytes);
	} else {
		XDocument XmlDocument = XDocument.Load (Application.persistentDataPath + "/" + tempData + ".xml");
		XElement rootxElement1 = XmlDocument.Element ("Resources");
		XElement childElement1 = new XElement ("Character");
		XAttribute childAttribute1 = new XAttribute ("Name", LetterChar);
		string saveData1 = System.DateTime.Now.ToString ("dd-MM-yyyy");
		string saveTime1 = System.DateTime.Now.ToString ("hh:mm:ss tt");
        XAttribute time = new XAttribute("time", saveTime1);
		XAttribute date = new XAttribute ("date", saveData1);
		XAttribute SaveWhichScreen = new XAttribute ("mode", "FillBlank");
		childElement1.Add (childAttribute1);
		childElement1.Add (date);
		childElement1.Add (time);
		childElement1.Add (SaveWhichScreen);
		rootxElement1.Add (childElement1);
		// Counted after the new record is added. Example: 49 stored plus 1 new gives 50, so the
		// oldest is removed, leaving 49 at most.
		ReportRecordCount = XmlDocument.Element ("Resources").Elements ("Character").ToArray ();
		if (ReportRecordCount.Count () >= 50) {
			ReportRecordCount [0].Remove ();
		}
		byte[] dataAsBytes = System.Text.Encoding.UTF8.GetBytes (XmlDocument.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/" + tempData + ".xml", dataAsBytes);
	}
  }
    /// <summary>
    /// Fills xdoc_SettingScreen from the persistent reportcardsetting.xml. When that file is
    /// absent, it parses the bundled default and writes it out, so later loads read the copy on
    /// disk.
    /// </summary>
    void LoadSettingScreenXml()
    {
        if (System.IO.File.Exists(Application.persistentDataPath + "/reportcardsetting.xml"))
        {
            var data = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/reportcardsetting.xml");
            var val = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            xdoc_SettingScreen = XDocument.Parse(val);
        }
        else
        {
            // ToString on the loaded TextAsset returns the file's text for XDocument.Parse.
            string text = Resources.Load("DataFiles/reportcardsetting").ToString();
            xdoc_SettingScreen = XDocument.Parse(text);
            byte[] dataAsBytes = System.Text.Encoding.UTF8.GetBytes(xdoc_SettingScreen.ToString());
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/reportcardsetting.xml", dataAsBytes);
        }
    }
}
