/*
 * Runs a teaching-mode picker screen where the player marks numbers and switches teaching mode on
 * or off, and both choices persist through PlayerPrefs. Start registers the screen with Stack123
 * and reads the "teachmode" flag and the "SelectedNumber" string. It then rebuilds a
 * SelectedLetter marker under each saved button. OnNumberSelection adds or removes a marker and
 * its number, while the toggle, the selection count and istoggle decide whether the Start button
 * can be used. Leaving by Back, Escape or an app pause writes the same state back, and Start hands
 * off to MainScreen.OnTeachMode and destroys the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TeachMode : MonoBehaviour
{
    /// <summary>
    /// Selected numbers as ints; this list, not the markers, is what every save path writes out.
    /// </summary>
    public List<int> NumberSelection;
    /// <summary>
    /// Raw pieces of the saved string after splitting, including the empty piece after the final
    /// slash.
    /// </summary>
    ArrayList SelectedData = new ArrayList();
    GameObject StartButton;
    /// <summary>
    /// Set only by ToggleSelectBtn; when true, OnNumberSelection finishes by setting Start from the
    /// selection count alone.
    /// </summary>
    public bool IsToggelSelected;
    string[] arrayOfSelectedNumber;
    /// <summary>
    /// Mirrors the toggle's state; each save path reads it to decide whether teachmode is stored as
    /// 1.
    /// </summary>
    bool istoggle;
    /// <summary>
    /// Stays true for the first half second of Start, so ToggleSelectBtn and OnStartButtton skip
    /// the click sound during that time.
    /// </summary>
    public bool IsSoundIntialize = true;
    private void OnDisable()
    {
    }
    IEnumerator Start()
    {
        // The Start button is looked up once here, and every later enable or dim step uses this
        // reference, so the path must match the prefab.
        StartButton = transform.Find("MainContent/BackGround/Bottom-transparentBox/Start-Button").gameObject;

        // Registering with Stack123 pairs with the PopData calls in BackFromTeachingMode and
        // OnStartButtton.
        Stack123.instance.PushData(this.gameObject);

        NumberSelection.Clear();
        SelectedData.Clear();

        // GetInt returns 0 for a missing key, so a first run shows the toggle off.
        if (PlayerPrefs.GetInt("teachmode") == 1)    //If Teaching Mode Is On.
        {
            istoggle = true;
            transform.Find("MainContent/BackGround/Bottom-transparentBox/Toggle").gameObject.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            istoggle = false;
            transform.Find("MainContent/BackGround/Bottom-transparentBox/Toggle").gameObject.GetComponent<Toggle>().isOn = false;
        }

        /* Check If Prevoously Selected Data Is Avilable Or Not. */
        if (PlayerPrefs.GetString("SelectedNumber") != string.Empty)
        {
            // Saved numbers exist, so Start is usable straight away without checking the toggle.
            StartButton.GetComponent<Button>().interactable = true;
            StartButton.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            if (SelectedData.Count > 0)
            {
                for (int i = 0; i < SelectedData.Count; i++)
                {
                    SelectedData.Remove(0);
                }
            }
            string tempString = PlayerPrefs.GetString("SelectedNumber");
            if (tempString != " ")
            {
                // The saved form is sorted numbers each followed by a slash, so "1/3/5/" splits
                // into "1", "3", "5" and a final empty string.
                arrayOfSelectedNumber = tempString.Split('/');
            }
            foreach (string s in arrayOfSelectedNumber)
                SelectedData.Add(s);
            foreach (string dt in SelectedData)
            {
                // Skips the empty trailing piece; each remaining piece names a button btnN and is
                // parsed back into NumberSelection.
                if (dt != string.Empty)
                {
                    GameObject selectedLetter = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "SelectedLetter");
                    // OnNumberSelection treats a child found by the name SelectedLetter under the
                    // button as that number's selected state.
                    selectedLetter.transform.SetParent(transform.Find("MainContent/BackGround/LetterContainer/btn" + dt));
                    selectedLetter.transform.localPosition = Vector3.zero;
                    selectedLetter.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    selectedLetter.transform.Find("txtLetter").GetComponent<Text>().text = dt.ToLower();
                    // int.Parse throws if a piece is not a whole number, which stops this
                    // coroutine before the sound flag is cleared.
                    NumberSelection.Add(int.Parse(dt));
                }
            }
        }
        else
        {
            /* Disable Start Button If Nothing Selected.*/
            Color btnColor = new Color32(255, 255, 255, 175);
            // An alpha of 175 out of 255 dims the button while it cannot be clicked.
            StartButton.GetComponent<Image>().color = btnColor;
            StartButton.GetComponent<Button>().interactable = false;
        }
        // After half a second, clicks on the toggle and the Start button play their sound.
        yield return new WaitForSeconds(0.5f);
        IsSoundIntialize = false;

    }
    private void Update()
    {
        // The Escape key mirrors BackFromTeachingMode: it saves the same state and closes the
        // screen, but does not pop the stack (Stack123.Update does on the same key) or play a
        // sound.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameInputController.instance.canInput)
            {
                // Blocks further input for 0.9 s so a repeated key press cannot start a second
                // close.
                gameInputController.instance.DisableInputForDelay(.9f);
                if (NumberSelection.Count != 0)
                {
                    gameInputController.instance.DisableInputForDelay(.9f);
                    if (istoggle)
                    {
                        string tempString = string.Empty;
                        // Saving with the toggle on also puts ConstantData into tracing mode with
                        // count learning off, the same pair OnStartButtton sets.
                        ConstantData.isCountLearningMode = false;
                        ConstantData.isTracingMode = true;
                        if (NumberSelection.Count > 0)
                        {
                            PlayerPrefs.SetInt("teachmode", 1);
                            NumberSelection.Sort();
                            // Example: after sorting, {1, 3, 5} builds "1/", then "1/3/", then
                            // "1/3/5/", the format Start splits.
                            foreach (int number in NumberSelection)
                            {
                                tempString = tempString + number + "/";
                            }
                            PlayerPrefs.SetString("SelectedNumber", tempString);

                        }
                        else
                        {
                            PlayerPrefs.SetInt("teachmode", 0);
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetInt("teachmode", 0);

                    }
                }
                else
                {
                    PlayerPrefs.SetInt("teachmode", 0);

                }

                Invoke("CloseInvoke", .1f);
            }
        }
    }
    /// <summary>
    /// Handles the Back button: pops this screen off Stack123, saves state by the same rule as the
    /// Escape path, then closes to the settings screen. Teachmode becomes 1 only with a non-empty
    /// selection and the toggle on; in all other cases it becomes 0 and SelectedNumber keeps
    /// whatever it held.
    /// </summary>
    public void BackFromTeachingMode()
    {
        if (gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(.9f);
            Stack123.instance.PopData();
            if (NumberSelection.Count != 0)
            {
                gameInputController.instance.DisableInputForDelay(.9f);
                if (istoggle)
                {
                    string tempString = string.Empty;
                    ConstantData.isCountLearningMode = false;
                    ConstantData.isTracingMode = true;
                    if (NumberSelection.Count > 0)
                    {
                        PlayerPrefs.SetInt("teachmode", 1);

                        // Sorting before joining keeps the stored string ascending, so {5, 1, 3}
                        // is saved as "1/3/5/".
                        NumberSelection.Sort();
                        foreach (int number in NumberSelection)
                        {
                            tempString = tempString + number + "/";
                        }
                        PlayerPrefs.SetString("SelectedNumber", tempString);

                    }
                    else
                    {
                        PlayerPrefs.SetInt("teachmode", 0);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("teachmode", 0);
                }
            }
            else
            {
                PlayerPrefs.SetInt("teachmode", 0);
            }
            // Closing waits 0.1 s, and CloseInvoke waits another 0.1 s before the next screen, so
            // the pop-out starts before Setting_Screen appears.
            Invoke("CloseInvoke", .1f);
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        }
    }
    /// <summary>
    /// First step of closing: plays the pop-out on MainContent, then schedules animOutCall.
    /// </summary>
    private void CloseInvoke()
    {
        animationPopup._instance.popUpOutAnimation(gameObject.transform.Find("MainContent").gameObject, 0f);
        Invoke("animOutCall", 0.1f);
    }
    private void animOutCall()
    {
        // Second step of closing: spawns the settings screen from the UIPrefeb resources and pops
        // its MainContent in.
        GameObject settingScreen = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Setting_Screen", true);
        animationPopup._instance.popUpInAnimation(settingScreen.transform.Find("MainContent").gameObject, 0f);
    }
    /// <summary>
    /// Flips one number; LetterName is the button suffix and must parse as an int. Whether a
    /// SelectedLetter child exists, not the list, decides between removal and addition. Afterwards
    /// Start is enabled only with a non-empty selection and istoggle on, and the IsToggelSelected
    /// block at the end checks the count again.
    /// </summary>
    public void OnNumberSelection(string LetterName)
    {
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        if (transform.Find("MainContent/BackGround/LetterContainer/btn" + LetterName).Find("SelectedLetter"))
        {
            Destroy(transform.Find("MainContent/BackGround/LetterContainer/btn" + LetterName).Find("SelectedLetter").gameObject);
            // List.Remove does nothing if the number is absent, so a marker without a list entry
            // is still removed cleanly.
            NumberSelection.Remove(int.Parse(LetterName));
            if (NumberSelection.Count == 0)
            {
                /* Disable Start Button If Nothing Selected.*/
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
            else if (istoggle)
            {
                StartButton.GetComponent<Button>().interactable = true;
                StartButton.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
            else
            {
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            GameObject selectedLetter = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "SelectedLetter");
            selectedLetter.transform.SetParent(transform.Find("MainContent/BackGround/LetterContainer/btn" + LetterName));
            selectedLetter.transform.localPosition = Vector3.zero;
            selectedLetter.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
            selectedLetter.transform.Find("txtLetter").GetComponent<Text>().text = LetterName.ToLower();
            // The Contains check keeps a number from being listed twice.
            if (NumberSelection.Contains(int.Parse(LetterName)) == false)
            {
                NumberSelection.Add(int.Parse(LetterName));
            }
            if (NumberSelection.Count == 0)
            {
                /* Disable Start Button If Nothing Selected.*/
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
            else if (istoggle)
            {
                StartButton.GetComponent<Button>().interactable = true;
                StartButton.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
            else
            {
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
        }
        // Runs after either branch and sets Start from the selection count alone whenever
        // ToggleSelectBtn last saw the toggle on.
        if (IsToggelSelected)
        {
            if (NumberSelection.Count != 0)
            {
                StartButton.GetComponent<Button>().interactable = true;
                StartButton.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
            else if (NumberSelection.Count == 0)
            {
                /* Disable Start Button If Nothing Selected.*/
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
        }
    }
    /// <summary>
    /// Handles the teaching-mode toggle: both flags follow btn.isOn, and teachmode is written at
    /// once. Switching on with numbers selected enables Start. Switching on with none, or switching
    /// off, dims Start and clears the saved selection, while NumberSelection and the markers stay
    /// as they are.
    /// </summary>
    public void ToggleSelectBtn(Toggle btn)
    {
        if (btn.isOn == true)
        {
            istoggle = true;
        }
        else
        {
            istoggle = false;
        }
        if (IsSoundIntialize == false)
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        if (btn.isOn == true)
        {
            IsToggelSelected = true;
            if (NumberSelection.Count != 0)
            {
                PlayerPrefs.SetInt("teachmode", 1);
                StartButton.GetComponent<Button>().interactable = true;
                StartButton.GetComponent<Image>().color = new Color(255, 255, 255, 255);
            }
            else
            {
                PlayerPrefs.SetInt("teachmode", 0);
                PlayerPrefs.SetString("SelectedNumber", null);
                Color btnColor = new Color32(255, 255, 255, 175);
                StartButton.GetComponent<Image>().color = btnColor;
                StartButton.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            IsToggelSelected = false;
            PlayerPrefs.SetInt("teachmode", 0);
            PlayerPrefs.SetString("SelectedNumber", null);
            Color btnColor = new Color32(255, 255, 255, 175);
            StartButton.GetComponent<Image>().color = btnColor;
            StartButton.GetComponent<Button>().interactable = false;

        }

    }
    /// <summary>
    /// Starts teaching only when numbers are selected and the given toggle is on: saves the sorted
    /// selection, sets tracing mode, starts MainScreen.OnTeachMode, schedules this screen's
    /// destruction and pops it from Stack123. With the toggle off it stores an empty selection and
    /// teachmode 0 and the screen stays open. With nothing selected, only the sound and the enable
    /// step below run.
    /// </summary>
    public void OnStartButtton(Toggle btn)
    {
        if (IsSoundIntialize == false)
        StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0));
        if (IsToggelSelected)
        {
            StartButton.GetComponent<Button>().interactable = true;
        }
        if (NumberSelection.Count != 0)
        {
            gameInputController.instance.DisableInputForDelay(.9f);
            if (btn.isOn == true)
            {
                PlayerPrefs.SetInt("teachmode", 1);

                string tempString = string.Empty;
                ConstantData.isCountLearningMode = false;
                ConstantData.isTracingMode = true;

                if (NumberSelection.Count > 0)
                {
                    NumberSelection.Sort();
                    foreach (int number in NumberSelection)
                    {
                        tempString = tempString + number + "/";
                    }
                    PlayerPrefs.SetString("SelectedNumber", tempString);
                    StartCoroutine(MainScreen.instance.OnTeachMode());
                    StartCoroutine(DestroyingObject());
                    Stack123.instance.PopData();
                }
                else
                {
                    PlayerPrefs.SetString("SelectedNumber", tempString);
                    PlayerPrefs.SetInt("teachmode", 0);
                }
            }
            else
            {
                PlayerPrefs.SetString("SelectedNumber", string.Empty);
                PlayerPrefs.SetInt("teachmode", 0);
            }
        }

    }
    /// <summary>
    /// Waits 0.7 s, then hides the parent's Black-bg overlay and destroys this screen, so the
    /// parent must hold a child named Black-bg.
    /// </summary>
    IEnumerator DestroyingObject()
    {
        yield return new WaitForSeconds(0.7f);
        transform.parent.transform.Find("Black-bg").gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Fires the Click trigger on the given button's Animator, so that button must carry an
    /// Animator.
    /// </summary>
    public void btnAnim(GameObject btn)
    {
        btn.GetComponent<Animator>().SetTrigger("Click");
    }
    /// <summary>
    /// Saves the same state as the Back and Escape paths when the app pauses, so a selection made
    /// with the toggle on is kept, but the screen is not closed.
    /// </summary>
    public void OnApplicationPause()
    {
        if (NumberSelection.Count != 0)
        {
            gameInputController.instance.DisableInputForDelay(.9f);
            if (istoggle)
            {
                string tempString = string.Empty;
                ConstantData.isCountLearningMode = false;
                ConstantData.isTracingMode = true;
                if (NumberSelection.Count > 0)
                {
                    PlayerPrefs.SetInt("teachmode", 1);
                    NumberSelection.Sort();
                    foreach (int number in NumberSelection)
                    {
                        tempString = tempString + number + "/";
                    }
                    PlayerPrefs.SetString("SelectedNumber", tempString);
                }
                else
                {
                    PlayerPrefs.SetInt("teachmode", 0);
                }
            }
            else
            {
                PlayerPrefs.SetInt("teachmode", 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("teachmode", 0);
        }
    }
}
