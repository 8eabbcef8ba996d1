/*
 * Shows an install carousel with one page per game under MaskContainer. Next and previous buttons
 * slide pages in and out, and a download button opens the store page for the page in view.
 * ScreenToVisible must be called first: it hands the screen to Stack123.PushData, builds the
 * ordered list of page keys from ConstantData.IsMoreAppKids and shows the requested page.
 * IndexOfGame and CurrentActiveLink then track the page in view, and DownloadNow maps that key to
 * a link. On disable, the screen sets the why-its-free animator on the sibling MoreApps page back
 * to Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class MoreAppsInstall : Singleton<MoreAppsInstall>
{
    /// <summary>
    /// Page keys in carousel order; each must also be the name of a child of MaskContainer.
    /// </summary>
    List<string> ListOfGame = new List<string>();
    public GameObject MaskContainer;
    /// <summary>
    /// Position in ListOfGame of the page in view; the slide callbacks read it again when their
    /// tween ends.
    /// </summary>
    int IndexOfGame;
    int LastIndexOfGame;
     /// <summary>
     /// Key of the page in view, which DownloadNow matches against its eight keys; a key with no
     /// match opens nothing.
     /// </summary>
     string CurrentActiveLink = string.Empty;
    string NumberAndTracingURL = "https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing";
    string SpellKidsURL = "https://play.google.com/store/apps/details?id=com.lannolin.abc.spelling.toddler.spell.phonics";
    string AbcKidsURL = "https://play.google.com/store/apps/details?id=com.lannolin.abc_kids_toddler_tracing_phonics";
    string MathKidsURL = "https://play.google.com/store/apps/details?id=com.lannolin.math.kids.counting";
    string ColorAndShapeURL = "https://play.google.com/store/apps/details?id=com.lannolin.shapes.colors.toddler";
    string PuzzleKidsURL = "https://play.google.com/store/apps/details?id=com.lannolin.jigsaw.puzzles.kids";
    string GummyParadiseURL = "https://play.google.com/store/apps/details?id=com.lannolin.gummy.paradise.drag.match";
    string BalloonParadiseURL = "https://play.google.com/store/apps/details?id=com.lannolin.match3_balloon_puzzle_game";
    string IcecreamParadiseURL = "https://play.google.com/store/apps/details?id=com.lannolin.ice.cream.paradise.match3";
    // Use this for initialization
    void Start()
    {
        
      
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameInputController.instance.canInput)
            {
                // Destroy takes effect at the end of the frame, so the input block on the next
                // line still runs. Unlike OnCloseButtonPressed, this path plays no sound and calls
                // no PopData.
                Destroy(gameObject);
                gameInputController.instance.DisableInputForDelay(0.9f);
            }
        }
    }
    public void ScreenToVisible(string GameName)
    {
        Stack123.instance.PushData(gameObject);
        // The list is rebuilt on each call, so the carousel follows whichever tab was last chosen
        // on the more-apps page.
        if (ConstantData.IsMoreAppKids)
        {
            ListOfGame.Clear();
            ListOfGame.Add("AbcKids");
            ListOfGame.Add("MathKids");
            ListOfGame.Add("ColorAndShape");
            ListOfGame.Add("PuzzleKids");
            ListOfGame.Add("AbcSpelling");
            // LastIndexOfGame holds the last valid index, not the count: 5 entries give 4 and 3
            // entries give 2. Both wrap checks depend on this.
            LastIndexOfGame = 4;

        }
        else if (!ConstantData.IsMoreAppKids)
        {
            ListOfGame.Clear();
            ListOfGame.Add("GummyParadise");
            ListOfGame.Add("BalloonParadise");
            ListOfGame.Add("IcecreamParadise");
            LastIndexOfGame = 2;
        }
        CurrentActiveLink = GameName;
        // The requested page is shown at x 0 with its y kept; assigning a Vector2 sets z to 0.
        MaskContainer.transform.Find(GameName).gameObject.SetActive(true);
        MaskContainer.transform.Find(GameName).GetComponent<RectTransform>().anchoredPosition3D = new Vector2(0, MaskContainer.transform.Find(GameName).GetComponent<RectTransform>().anchoredPosition3D.y);
        // IndexOf returns -1 when the key is not in the list just built.
        IndexOfGame = ListOfGame.IndexOf(GameName);
    }
    public void OnNextFun()
    {
        if (gameInputController.instance.canInput)
        {
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



            // The 0.8 s block outlasts the 0.5 s slide, so IndexOfGame has not moved when the
            // OnComplete callbacks read it to find the outgoing page.
            gameInputController.instance.DisableInputForDelay(0.8f);
            IndexOfGame++;
            // Wrap: with the five kids keys, index 4 plus one gives 5, which exceeds 4 and becomes
            // 0.
            if (IndexOfGame > LastIndexOfGame)
            {
                IndexOfGame = 0;
            }
            CurrentActiveLink = ListOfGame[IndexOfGame];
            GameObject incomingPage = MaskContainer.transform.Find(ListOfGame[IndexOfGame]).gameObject;
            // The incoming page starts 1080 units to the right and slides to 0 over 0.5 s.
            // Meanwhile the outgoing page moves to -1080 and is deactivated when it arrives.
            incomingPage.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(1080f, 0);
            incomingPage.SetActive(true);
            incomingPage.transform.DOLocalMoveX(0, 0.5f);
            // After a wrap to 0 the outgoing page is the last entry, since IndexOfGame - 1 would
            // be -1.
            if (IndexOfGame == 0 && MaskContainer.transform.Find(ListOfGame[LastIndexOfGame]).gameObject.activeSelf )
            {
                MaskContainer.transform.Find(ListOfGame[LastIndexOfGame]).DOLocalMoveX(-1080, 0.5f).OnComplete(()=>
                {
                    MaskContainer.transform.Find(ListOfGame[LastIndexOfGame]).gameObject.SetActive(false);
                    
                });
            }
            else
            {
                MaskContainer.transform.Find(ListOfGame[IndexOfGame - 1]).DOLocalMoveX(-1080, 0.5f).OnComplete(() =>
                {
                    MaskContainer.transform.Find(ListOfGame[IndexOfGame - 1]).gameObject.SetActive(false);

                });
            }
        }
    }
    public void OnPrevFun()
    {
        if (gameInputController.instance.canInput)
        {
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));



            gameInputController.instance.DisableInputForDelay(0.8f);
            IndexOfGame--;
            if (IndexOfGame < 0)
            {
                // Wrap: with the three parent keys, index 0 minus one gives -1, which becomes 2.
                IndexOfGame = LastIndexOfGame;
            }
            CurrentActiveLink = ListOfGame[IndexOfGame];
            GameObject incomingPage = MaskContainer.transform.Find(ListOfGame[IndexOfGame]).gameObject;
            // Mirror of OnNextFun: the incoming page enters from -1080 and the outgoing page
            // leaves toward +1080.
            incomingPage.GetComponent<RectTransform>().anchoredPosition3D = new Vector2(-1080, 0);
            incomingPage.SetActive(true); 
            incomingPage.transform.DOLocalMoveX(0, 0.5f);
           
           
            // After a wrap to the last index the outgoing page is entry 0, since IndexOfGame + 1
            // would be past the end.
            if (IndexOfGame == LastIndexOfGame && MaskContainer.transform.Find(ListOfGame[0]).gameObject.activeSelf)
            {
                MaskContainer.transform.Find(ListOfGame[0]).DOLocalMoveX(1080, 0.5f).OnComplete(()=>
                {
                    MaskContainer.transform.Find(ListOfGame[0]).gameObject.SetActive(false);
                });
            }
            else
            {
                MaskContainer.transform.Find(ListOfGame[IndexOfGame + 1]).DOLocalMoveX(1080, 0.5f).OnComplete(() =>
                {
                    MaskContainer.transform.Find(ListOfGame[IndexOfGame + 1]).gameObject.SetActive(false);

                });
            }
        }
    }
    public void DownloadNowButton()
    {
        // The click sound plays before the input check, so it still plays while input is blocked.
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(0.5f);

            // DownloadNow runs 0.3 s later, inside the 0.5 s block, and checks the connection only
            // then; without one, nothing opens.
            Invoke("DownloadNow", 0.3f);
        }
    }
    void DownloadNow()
    {
		if (Stack123.instance.isInternetAvailable())
        {
            if (CurrentActiveLink == "MathKids")
            {
                Application.OpenURL(MathKidsURL);
            }
            else if (CurrentActiveLink == "AbcSpelling")
            {
                Application.OpenURL(SpellKidsURL);
            }
            else if(CurrentActiveLink== "PuzzleKids")
            {
                Application.OpenURL(PuzzleKidsURL);
            }
            else if (CurrentActiveLink == "ColorAndShape")
            {
                Application.OpenURL(ColorAndShapeURL);
            }
            else if(CurrentActiveLink == "AbcKids")
            {
                Application.OpenURL(AbcKidsURL);
            }
            else if(CurrentActiveLink == "GummyParadise")
            {
                Application.OpenURL(GummyParadiseURL);
            }
            else if (CurrentActiveLink == "BalloonParadise")
            {
                Application.OpenURL(BalloonParadiseURL);
            }
            else if (CurrentActiveLink == "IcecreamParadise")
            {
                Application.OpenURL(IcecreamParadiseURL);
            }
        }
    }
    public void OnCloseButtonPressed()
    {
        if (gameInputController.instance.canInput)
        {
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));


            gameInputController.instance.DisableInputForDelay(0.9f);
            // Pairs with the PushData call in ScreenToVisible.
            Stack123.instance.PopData();
            Destroy(gameObject);
        }
    }
    void OnDisable()
    {
        // Runs on destroy as well as on deactivation, and requires this object's parent to hold
        // the MoreApps page at this path. It resets the animator that MoreApps set to Dumy before
        // opening this screen.
        transform.parent.Find("MoreApps/MainContent/BackGround/WhyItsParent/why-its-free-bg").GetComponent<Animator>().SetTrigger("Normal");
    }
}
