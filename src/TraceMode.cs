/*
 * Backs the tracing settings screen: on enable it registers itself on Stack123 and sets the
 * show-model and stop-between-points toggles from ConstantData, and Start highlights the chosen
 * repeat-count button. Handlers write each choice to both ConstantData and PlayerPrefs. Closing by
 * Escape or the back button locks input for 0.9 s and animates the panel out after 0.1 s. After
 * another 0.1 s it spawns Setting_Screen and animates it in.
 */
using System.Collections;
using System.Collections.Generic;
using LannoLin.Controllers;
using UnityEngine;
using UnityEngine.UI;

public class TraceMode : MonoBehaviour
{

    /// <summary>
    /// Stays true for 0.5 s after Start, so toggle handlers fired while the screen sets itself up
    /// play no click; nothing sets it back to true.
    /// </summary>
    public bool IsSoundIntialize = true;

    void OnDisable()
    {
    }
    void OnEnable()
    {
        Stack123.instance.PushData(gameObject);

        // Setting isOn raises the toggle's value-changed event whenever the value actually
        // changes.
        if (ConstantData.IsShowModel)
            transform.Find("MainContent/BackGround/Contain/ShowModel_Parent/CheckMark-Toggle").gameObject.GetComponent<Toggle>().isOn = true;
            else
            transform.Find("MainContent/BackGround/Contain/ShowModel_Parent/CheckMark-Toggle").gameObject.GetComponent<Toggle>().isOn = false;

        if (ConstantData.StopBtwn)  
            transform.Find("MainContent/BackGround/Contain/AllowStopBtwnPoints_Parent/CheckMark-Toggle").gameObject.GetComponent<Toggle>().isOn = true;      
        else 
           transform.Find("MainContent/BackGround/Contain/AllowStopBtwnPoints_Parent/CheckMark-Toggle").gameObject.GetComponent<Toggle>().isOn = false;
    }

    IEnumerator Start()
    {
        // RepeatNumber reads 0 when unset; 0 is replaced by 1 and Button1 is highlighted.
        // Otherwise a button named Button plus that number, e.g. Button3 for 3, must exist under
        // BtnContainer.
        if (PlayerPrefs.GetInt("RepeatNumber") != 0)
        {
          GameObject obj = transform.Find("MainContent/BackGround/Contain/RepeatTracing_Parent/BtnContainer/Button" + PlayerPrefs.GetInt("RepeatNumber")).gameObject;
          obj.GetComponent<Image>().sprite =Resources.Load<Sprite>("TracingModeSetting/greenSelectionBox"); 
          obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.023529412f,0.5529412f,0.18039216f);
        } else {
        PlayerPrefs.SetInt("RepeatNumber",1);
         GameObject obj = transform.Find("MainContent/BackGround/Contain/RepeatTracing_Parent/BtnContainer/Button1").gameObject;
          obj.GetComponent<Image>().sprite =Resources.Load<Sprite>("TracingModeSetting/greenSelectionBox"); 
          obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.023529412f,0.5529412f,0.18039216f);
       }
        
       yield return new WaitForSeconds(0.5f);
        IsSoundIntialize = false;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && gameInputController.instance.canInput == true)
        {
            gameInputController.instance.DisableInputForDelay(0.9f);
            // Unlike BackFromTraceMode, this path does not pop the stack: Stack123.Update pops it
            // on the same key.
            Invoke("CloseInvoke", 0.1f);
        }
    }
    public void BackFromTraceMode()
    {
        // Acts only while input is unlocked, so repeated taps within the 0.9 s lock are ignored.
        if (gameInputController.instance.canInput == true)
        {
            gameInputController.instance.DisableInputForDelay(0.9f);
            Stack123.instance.PopData();
            Invoke("CloseInvoke", 0.1f);
            if (AudioManager.IsBtnSound)
                StartCoroutine(gamePlaySound.instance.PlayClip(gamePlaySound.instance.btnClick, 0f));
        }
    }

    void CloseInvoke()
    {
        animationPopup._instance.popUpOutAnimation(gameObject.transform.Find("MainContent").gameObject,0f);
        Invoke("animOutCall", 0.1f);
    }
    void animOutCall()
    {
        GameObject go = Stack123.instance.SpawnObjectFromResource("UIPrefeb","Setting_Screen",true);
        animationPopup._instance.popUpInAnimation(go.transform.Find("MainContent").gameObject,0f);
    }
    public void ShowModel(Toggle btn)
    {

        if (!IsSoundIntialize)
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
        if (btn.isOn)
        {
            // The stored key is IsShowMode, not the ConstantData field name.
            PlayerPrefs.SetInt("IsShowMode", 1);
            ConstantData.IsShowModel = true;
        }
        else
        {
            PlayerPrefs.SetInt("IsShowMode", 0);
            ConstantData.IsShowModel = false;
        }
    }

    public void AllowStopBtwn(Toggle btn)
    {
        if (!IsSoundIntialize)
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
        if (btn.isOn)
        {
            PlayerPrefs.SetInt("StopBtwn", 1);
            ConstantData.StopBtwn = true;
        }
        else
        {
            PlayerPrefs.SetInt("StopBtwn", 0);
            ConstantData.StopBtwn = false;
        }
    }

    /// <summary>
    /// Moves the highlight: the button for the stored RepeatNumber gets the plain sprite and the
    /// unselected colour, then the pressed button's Text becomes the new RepeatNumber. Example:
    /// with 2 stored, pressing a button reading 3 resets Button2 and stores 3. The text must parse
    /// as an integer or int.Parse throws. Start finds buttons by name, so each name's number has to
    /// match its text.
    /// </summary>
    public void btnAnim(GameObject btn)
    {
         StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));

        GameObject obj = transform.Find("MainContent/BackGround/Contain/RepeatTracing_Parent/BtnContainer/Button" + PlayerPrefs.GetInt("RepeatNumber")).gameObject;
        obj.GetComponent<Image>().sprite =Resources.Load<Sprite>("TracingModeSetting/Button"); 
        obj.transform.Find("Text").GetComponent<Text>().color = new Color(0.5764706f,0.019607844f,0.60784316f);

        int num = 0;
        if (btn.transform.Find("Text"))
            num = int.Parse(btn.transform.Find("Text").GetComponent<Text>().text);
        PlayerPrefs.SetInt("RepeatNumber", num);
        btn.GetComponent<Image>().sprite =Resources.Load<Sprite>("TracingModeSetting/greenSelectionBox"); 
        btn.transform.Find("Text").GetComponent<Text>().color = new Color(0.023529412f,0.5529412f,0.18039216f);
        
    }
}
