/*
 * Drives the more-apps page, which has a kids tab and a parent tab. Each tab is a panel plus an
 * active-button highlight, and the two are swapped together. Each tab also has a badge that fades
 * out once the tab has been viewed and stays hidden on later visits, using PlayerPrefs flags. Kids
 * entries open the MoreAppsInstall carousel after a short delay and tell it which page to show,
 * while parent entries open a store page directly. Start must run before any button handler,
 * because it looks up the three parent button labels and fills the store links.
 * ConstantData.IsMoreAppKids records the current tab for MoreAppsInstall, and the why-its-free
 * animator is shared: it is set to Press or Dumy here and back to Normal when the install screen
 * is disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MoreApps : MonoBehaviour
{
    public GameObject KidsGames;
    public GameObject ParentGames;

    public GameObject KidsActiveBtn;
    public GameObject ParentActiveBtn;
    public GameObject WhyItsFree;
    /// <summary>
    /// Label slots for the parent entries' buttons. Start fills index 0, 1 and 2 in the same order
    /// that CheckIFGameAlreadyInstalled tests the packages, so the two must change together.
    /// </summary>
    public Text[] ParentsAppBtnText = new Text[3];
    /// <summary>
    /// Store links for the parent entries, empty until Start sets them; the three Install...Now
    /// methods open them.
    /// </summary>
    string GummyParadiseClick = string.Empty;
    string FruitBlastClick = string.Empty;
    string PastryPopClick = string.Empty;
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

        // Each Find path must exist under ParentGames, or GetComponent is called on null and Start
        // stops here, before the badges and labels are set up.
        ParentsAppBtnText[0] = ParentGames.transform.Find("PastryPop/PlayNow/Text").GetComponent<Text>();
        ParentsAppBtnText[1] = ParentGames.transform.Find("FruitCubeBlast/PlayNow/Text").GetComponent<Text>();
        ParentsAppBtnText[2] = ParentGames.transform.Find("GummyParadise/PlayNow/Text").GetComponent<Text>();
        GummyParadiseClick = "https://play.google.com/store/apps/details?id=com.lannolin.gummy.paradise.drag.match";
        FruitBlastClick = "https://play.google.com/store/apps/details?id=com.lannolin.tap.blast.match3.puzzle";
        PastryPopClick = "https://play.google.com/store/apps/details?id=com.lannolin.bubble.pop.bubble.shooter.puzzle.game.match3";

        // Marks the kids tab as current and hands this page to Stack123.PushData; onClose and
        // ClickOnWhyItsFREE call PopData to match.
        ConstantData.IsScreenName = "MoreApps";
        ConstantData.IsMoreAppKids = true;
        Stack123.instance.PushData(gameObject);

        // Records that the page has been opened; nothing in this class reads the value back.
        PlayerPrefs.SetInt ("MainScreenMoreApps", 1);

		// First visit to the kids tab: the badge image fades over 1.2 s after a 2.0 s delay,
		// ending at 3.2 s, and its text fades over 1.1 s after 1.95 s, ending at 3.05 s. On later
		// visits the badge is hidden at once.
		if (PlayerPrefs.GetInt ("MoreAppKidsClicked", 0) == 1) {
			KidsActiveBtn.transform.parent.Find ("CountImg").gameObject.SetActive (false);
		} else {
			KidsActiveBtn.transform.parent.Find ("CountImg").GetComponent<Image> ().DOFade (0, 1.2f).SetDelay (2.0f).SetEase (Ease.Linear);
			KidsActiveBtn.transform.parent.Find ("CountImg").GetComponentInChildren<Text> ().DOFade (0, 1.1f).SetDelay (1.95f).SetEase (Ease.Linear);
		}
		// The parent badge only fades in OnParentBtnPressed. Here it is hidden at once if that tab
		// was opened on an earlier visit, and otherwise stays visible.
		if (PlayerPrefs.GetInt ("MoreAppParentClicked", 0) == 1) {
			ParentActiveBtn.transform.parent.Find ("CountImg").gameObject.SetActive (false);
        }
        // The kids flag is written only here, so the fade above plays on each visit until one
        // starts with the kids panel active. OnKidsBtnPressed does not set it.
        if(KidsGames.activeSelf)
        {
            PlayerPrefs.SetInt("MoreAppKidsClicked", 1);
        }
        // Runs after the label lookups above, which it depends on.
        CheckIFGameAlreadyInstalled();
    }
    void Update()
    {
        // Escape closes the page the way onClose does, except that it plays no sound, calls no
        // PopData and does not call planesoundPlay.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameInputController.instance.canInput)
            {
                // While a child named MoreAppsInstall sits under the same parent, this page
                // ignores escape and leaves the key to that screen's own Update.
                if(!transform.parent.Find("MoreAppsInstall"))
                {
                    gameInputController.instance.DisableInputForDelay(0.9f);
                    // With the black backdrop active, only the backdrop is hidden; otherwise the
                    // Setting_Screen prefab is spawned in this page's place.
                    if (MainScreen.instance.BgBlackMoreApps.activeInHierarchy)
                    {
                        MainScreen.instance.BgBlackMoreApps.SetActive(false);
                    }
                    
                    else
                    {
                        Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Setting_Screen", true);
                    }
                    Destroy(gameObject);
                }
                
            }
        }
    }
    public void ClickOnWhyItsFREE()
    {
        if (gameInputController.instance.canInput)
        {
            // Find returns null when no child named MoreApps exists, so the check keeps SetActive
            // from being called on null.
            if (transform.Find("MoreApps"))
            {
                transform.Find("MoreApps").gameObject.SetActive(false);
            }
            gameInputController.instance.DisableInputForDelay(0.9f);
            // The page is popped here but not destroyed; it is only animated out.
            Stack123.instance.PopData();
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));
            // Two 0.1 s steps follow. FreeInvoke animates MainContent out, then animOutCallFree
            // spawns ItsFREE and animates it in, about 0.2 s after the tap and well inside the 0.9
            // s input block.
            Invoke("FreeInvoke", 0.1f);
            // DisableWhyItsAnimation later sets the same animator's Dumy trigger.
            transform.Find("MainContent/BackGround/WhyItsParent/why-its-free-bg").GetComponent<Animator>().SetTrigger("Press");
        }
    }
    void FreeInvoke()
    {
        animationPopup._instance.popUpOutAnimation(gameObject.transform.Find("MainContent").gameObject, 0f);
        Invoke("animOutCallFree", 0.1f);
    }
    void animOutCallFree()
    {
        GameObject itsFree = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "ItsFREE", true);
        // The spawned ItsFREE prefab must have a MainContent child for the pop-in animation.
        animationPopup._instance.popUpInAnimation(itsFree.transform.Find("MainContent").gameObject, 0.0f);
    }
    public void onClose()
    {
        if (gameInputController.instance.canInput)
        {
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));

            gameInputController.instance.DisableInputForDelay(0.9f);
            Stack123.instance.PopData();
            // Same choice as in Update; only this path also calls planesoundPlay when the backdrop
            // is hidden.
            if (!MainScreen.instance.BgBlackMoreApps.activeInHierarchy)
            {
                Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Setting_Screen", true);
            }
            else
            {
                MainScreen.instance.BgBlackMoreApps.SetActive(false);
                MainScreen.instance.planesoundPlay();
            }
            Destroy(gameObject);
        }
    }
    public void OnAbcSpelling()
    {
        // The click sound plays before the input check, so it still plays while input is blocked.
        // Every kids and parent entry handler here uses the same order.
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
            // Sets the why-its-free animator's Dumy trigger; MoreAppsInstall.OnDisable sets Normal
            // when the install screen goes away.
            DisableWhyItsAnimation();
            gameInputController.instance.DisableInputForDelay(0.5f);
            // The 0.2 s delay ends inside the 0.5 s input block, so no second entry can be tapped
            // before the install screen spawns.
            Invoke("AbcSpellingFun", 0.2f);
        }
    }
    public void OnAbcKids()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
            DisableWhyItsAnimation();
            gameInputController.instance.DisableInputForDelay(0.5f);
            Invoke("onAbcKidsFun", 0.2f);
        }
    }
    public void OnPuzzleKids()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
            DisableWhyItsAnimation();
            gameInputController.instance.DisableInputForDelay(0.5f);
            Invoke("onPuzzleKidsFun", 0.2f);
        }
    }
    public void OnMathKids()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
            DisableWhyItsAnimation();
            gameInputController.instance.DisableInputForDelay(0.5f);
            Invoke("onMathKidsFun", 0.2f);
        }
    }
    public void OnColorsAndShape()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
            DisableWhyItsAnimation();
            gameInputController.instance.DisableInputForDelay(0.5f);
            Invoke("onColorAndShapeFun", 0.2f);
        }
    }
    void AbcSpellingFun()
    {
        // The spawn and ScreenToVisible run in one call, so Singleton<MoreAppsInstall>.Instance
        // must resolve to the object just spawned. The key must name both a child of its
        // MaskContainer and an entry in the list ScreenToVisible builds.
        Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreAppsInstall", true);
        Singleton<MoreAppsInstall>.Instance.ScreenToVisible("AbcSpelling");
    }
    void onAbcKidsFun()
    {
        Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreAppsInstall", true);
        // Same pattern as AbcSpellingFun; only the key differs.
        Singleton<MoreAppsInstall>.Instance.ScreenToVisible("AbcKids");
    }
    void onPuzzleKidsFun()
    {
        Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreAppsInstall", true);
        Singleton<MoreAppsInstall>.Instance.ScreenToVisible("PuzzleKids");
    }
    void onMathKidsFun()
    {
        Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreAppsInstall", true);
        Singleton<MoreAppsInstall>.Instance.ScreenToVisible("MathKids");
    }
    void onColorAndShapeFun()
    {
        Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreAppsInstall", true);
        Singleton<MoreAppsInstall>.Instance.ScreenToVisible("ColorAndShape");
    }
    /// <summary>
    /// Switching to kids leaves the kids badge and its clicked flag as they are; only Start fades
    /// that badge.
    /// </summary>
    public void OnKidsBtnPressed()
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(0.5f);
            ConstantData.IsMoreAppKids = true;
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
            // The why-its-free banner is shown only with the kids tab; OnParentBtnPressed hides
            // it.
            if (!WhyItsFree.activeSelf)
            {
                WhyItsFree.SetActive(true);
            }
            KidsActiveBtn.SetActive(true);
            KidsGames.SetActive(true);
            ParentActiveBtn.SetActive(false);
            ParentGames.SetActive(false);
        }
    }
    public void OnParentBtnPressed()
    {
        if (gameInputController.instance.canInput)
        {
            // IsMoreAppKids stays false until Start or OnKidsBtnPressed sets it back.
            ConstantData.IsMoreAppKids = false;
            gameInputController.instance.DisableInputForDelay(0.5f);
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
            // The parent badge fades on every press. The image fades over 1.2 s after a 1.2 s
            // delay, ending at 2.4 s, and the text over 1.1 s after 1.15 s, ending at 2.25 s.
            ParentActiveBtn.transform.parent.Find("CountImg").GetComponent<Image> ().DOFade (0, 1.2f).SetDelay (1.2f).SetEase (Ease.Linear);
            ParentActiveBtn.transform.parent.Find("CountImg").GetComponentInChildren<Text> ().DOFade (0, 1.1f).SetDelay (1.15f).SetEase (Ease.Linear);
            // Once this flag is 1, Start hides the parent badge at once on later visits.
            PlayerPrefs.SetInt ("MoreAppParentClicked", 1);
            MainScreen.instance.AlertMoreApps.SetActive(false);
            // The null check covers the case where no SettingScreenNew instance exists; the main
            // screen alert is cleared either way.
            if (SettingScreenNew.instance != null)
            {
                SettingScreenNew.instance.AlertForMoreApps.SetActive(false);
            }           
            if (WhyItsFree.activeSelf)
            {
                WhyItsFree.SetActive(false);
            }
            KidsActiveBtn.SetActive(false);
            KidsGames.SetActive(false);
            ParentActiveBtn.SetActive(true);
            ParentGames.SetActive(true);
            
        }
    }

    /// <summary>
    /// Sets each parent label to Play Now or Install Now from the package check. The button
    /// handlers open the same store link in both cases.
    /// </summary>
    void CheckIFGameAlreadyInstalled()
    {
        if (Stack123.instance.isPackageInstalled("com.lannolin.bubble.pop.bubble.shooter.puzzle.game.match3"))
        {
            ParentsAppBtnText[0].text = "Play Now";
        }
        else
        {
            ParentsAppBtnText[0].text = "Install Now";
        }

        if (Stack123.instance.isPackageInstalled("com.lannolin.tap.blast.match3.puzzle"))
        {
            ParentsAppBtnText[1].text = "Play Now";
        }
        else
        {
            ParentsAppBtnText[1].text = "Install Now";
        }
        if (Stack123.instance.isPackageInstalled("com.lannolin.gummy.paradise.drag.match"))
        {
            ParentsAppBtnText[2].text = "Play Now";
        }
        else
        {
            ParentsAppBtnText[2].text = "Install Now";
        }

    }
    public void OnFruitBlastBtn()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
			// Without a connection the tap does nothing beyond the click sound, and input stays
			// enabled.
			if (Stack123.instance.isInternetAvailable ()) {
				DisableWhyItsAnimation ();
				gameInputController.instance.DisableInputForDelay (0.5f);
				// The store page opens after 0.5 s, the same length as the input block.
				Invoke ("InstallFruitBlastNow", 0.5f);
			}
           
        }
    }
    void InstallFruitBlastNow()
    {
        Application.OpenURL(FruitBlastClick);
    }
    public void OnPastryPopBtn()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



        if (gameInputController.instance.canInput)
        {
			if (Stack123.instance.isInternetAvailable()) {
				DisableWhyItsAnimation ();
				gameInputController.instance.DisableInputForDelay (0.5f);
				Invoke ("InstallPastryPopNow", 0.5f);
			}
            
        }
    }
    void InstallPastryPopNow()
    {
        Application.OpenURL(PastryPopClick);
    }
    public void OnGummyBtn()
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));


        if (gameInputController.instance.canInput)
        {
			if (Stack123.instance.isInternetAvailable()) {
				DisableWhyItsAnimation ();
				gameInputController.instance.DisableInputForDelay (0.5f);
				Invoke ("InstallGummyNow", 0.5f);
			}

        }
    }
    void InstallGummyNow()
    {
        Application.OpenURL(GummyParadiseClick);
    }
    void DisableWhyItsAnimation()
    {
        transform.Find("MainContent/BackGround/WhyItsParent/why-its-free-bg").GetComponent<Animator>().SetTrigger("Dumy");

    }
}
