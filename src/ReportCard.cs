/*
 * Builds the report list from the Tracing_Data.xml file in persistent storage, spawning one row
 * per Character element and wiring tracing rows to open a summary screen. SetReportCardData loads
 * the shared xmlDoc that Start, ClickOnDeleteButton and DeleteALLReports later read. Deleting
 * strips every Character element and rewrites the file after a confirmation popup. The back button
 * and Escape close that popup if it is open, otherwise animate this screen out and spawn the
 * settings screen. Screens and the popup are pushed and popped on Stack123 as they open and close.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml.Linq;

public class ReportCard : MonoBehaviour
{
	private GameObject cardDetail;
	public static int count = 0;
	public GameObject DeleteAllPopUP;
	public GameObject DeleteButton;
	public GameObject NoReportFound;
	/// <summary>
	/// Holds each entry's Name attribute, indexed the same as items.
	/// </summary>
	string[] nameData = null;
	int i;
	private string dateTime;
	string persistPath;
	private GameObject ABCObject;
	private GameObject NumberObject;
	private GameObject CharacterLetter;
	XDocument xmlDoc = null;
	XElement[] items;
	private void OnDisable ()
	{
	}
	
    public void ClickOnBackButton()
    {
        if (gameInputController.instance.canInput)
        {  
            Stack123.instance.PopData();
            gameInputController.instance.DisableInputForDelay(0.9f);
            // Runs after the click sound starts, while input is already disabled for 0.9 seconds.
            Invoke("CloseInvoke", 0.1f);
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
        }
    }
    private void CloseInvoke()
    {
        // With the confirmation popup open, back only hides the popup and returns to this screen's
        // content.
        if(DeleteAllPopUP.activeSelf == true)
        {
             DeleteAllPopUP.SetActive(false);
            this.transform.Find("MainContent").gameObject.SetActive(true);
        }
        else
        {
            animationPopup._instance.popUpOutAnimation(this.gameObject.transform.Find("MainContent").gameObject,0);
            // Spawns the settings screen 0.1 seconds after the out-animation starts.
            Invoke ("animOutCall", 0.1f);
        }
    }
     void animOutCall()
    {
        GameObject settingScreen = Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "Setting_Screen", true);
        animationPopup._instance.popUpInAnimation(settingScreen.transform.Find("MainContent").gameObject,0);

    }
	void Start ()
	{
     
        Stack123.instance.PushData(this.gameObject);
		NoReportFound = transform.Find ("MainContent/NoReportFound").gameObject;
		DeleteButton = transform.Find ("MainContent/BackGround/Delete-Button").gameObject;
		cardDetail = transform.Find ("MainContent/ListOfTracedNumber/TracedContent/").gameObject;
		SetReportCardData ();
		// xmlDoc stays null when the file is missing, so the empty state shows. Nodes() counts any
		// child node of Resources, not only Character elements.
		if (xmlDoc != null) {
			if (xmlDoc.Element ("Resources").Nodes ().Count () != 0) {
				DeleteButton.SetActive (true);
				NoReportFound.SetActive (false);
			} else {
				DeleteButton.SetActive (false);
				NoReportFound.SetActive (true);
			}
		
		} else {
			DeleteButton.SetActive (false);
			NoReportFound.SetActive (true);
		}
	}
	
	void SetReportCardData ()
	{
		count = 0;
		i = 0;
		if (File.Exists (Application.persistentDataPath + "/Tracing_Data.xml")) {
			persistPath = Application.persistentDataPath + "/Tracing_Data.xml";
			xmlDoc = XDocument.Load (persistPath);
		} else {
			
			// Leaves xmlDoc, items and nameData unset, and no rows are spawned.
			return;
		}
		items = xmlDoc.Element ("Resources").Elements ("Character").ToArray ();
		nameData = new string[items.Length];
		foreach (XElement element in items) {
			nameData [i] = element.Attribute ("Name").Value;
			i++;
		}
		// Each row gets 90 units of height, so 5 entries make the content 740 by 450.
		cardDetail.GetComponent<RectTransform> ().sizeDelta = new Vector2 (740, items.Length*90);
			// Walks backwards so the last element in the file becomes the first row parented under
			// the content.
			for (int j = items.Length-1; j >= 0; j--) {
				if (items != null) {
					// cname[0] is the text before the first underscore, so a Name of "7_x" shows
					// "7".
					string[] cname = items [j].Attribute ("Name").Value.Split ('_');
					dateTime = items [j].Attribute ("date").Value + " \n " + items [j].Attribute ("time").Value;
					NumberObject = Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "TracedNum", false);
					// Only tracing rows get the arrow and a click handler. Rows in other modes are
					// display-only.
					if (items [j].Attribute ("mode").Value == "tracing") {
						NumberObject.transform.Find ("menu-arrow").gameObject.SetActive (true);
						Button newButton = NumberObject.GetComponent<Button> ();
						NumberObject.transform.Find ("mode").GetComponent<Text> ().text = Singleton <LocaleManager>.Instance.GetTextFromID("txt_BtnTrace");
						// newButton is declared inside the loop, so each listener keeps its own
						// row's button.
						newButton.onClick.AddListener (() => {
							ReportSummeryButton (newButton);
						});
					} else {
						NumberObject.transform.Find ("menu-arrow").gameObject.SetActive (false);
					}
					if (items [j].Attribute ("mode").Value == "Count&Learning") {
						NumberObject.transform.Find ("mode").GetComponent<Text> ().text = Singleton <LocaleManager>.Instance.GetTextFromID("txt_BtnCountLearn");
					}else if(items [j].Attribute ("mode").Value == "TouchNumber"){
						NumberObject.transform.Find ("mode").GetComponent<Text> ().text = Singleton <LocaleManager>.Instance.GetTextFromID("txt_BtnTouch");
					}else if(items [j].Attribute ("mode").Value == "FillBlank"){
						NumberObject.transform.Find ("mode").GetComponent<Text> ().text =  Singleton <LocaleManager>.Instance.GetTextFromID("txt_BtnFillBlank");
					}
					Singleton <LocaleManager>.Instance.ChangeFontForText (NumberObject.transform.Find ("mode").GetComponent<Text> ());
					NumberObject.name = nameData [j];
					NumberObject.GetComponent<RectTransform> ().SetParent (cardDetail.transform);
					NumberObject.GetComponent<RectTransform> ().localScale = Vector3.one;
					NumberObject.transform.Find ("TracedNumber").GetComponent<Text> ().text = cname [0];
					NumberObject.transform.Find ("Date").GetComponent<Text> ().text = dateTime;
					// Overwrites the name set above with the same Name value. ReportSummeryButton
					// later reads it as the selected letter.
					NumberObject.gameObject.name = items [j].Attribute ("Name").Value;
				
				}
			}
	}
	public void ClickOnDeleteButton ()
	{
		// The popup opens only when the file was loaded and still has content.
		if (xmlDoc != null && xmlDoc.Element ("Resources").Nodes ().Count () != 0) {
			gameInputController.instance.DisableInputForDelay (0.7f);
			StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0f));
			Stack123.instance.PushData (DeleteAllPopUP);
			DeleteAllPopUP.SetActive (true);
		}
	}
	public void dontDeleteAllReport ()
	{  
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0f));
		Stack123.instance.PopData ();
		DeleteAllPopUP.SetActive (false);
	}
	public void DeleteALLReports ()
	{   StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0f));

        // NumberObject refers only to the last row spawned. The loop below clears every row.
        if(NumberObject != null)
        {
            Destroy(NumberObject);
        }
		// Rewrites the file from the emptied document, leaving the Resources root in place.
		xmlDoc.Element ("Resources").Elements ("Character").Remove ();
		byte[] data = System.Text.Encoding.UTF8.GetBytes (xmlDoc.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/Tracing_Data.xml", data);
		foreach (Transform child in cardDetail.transform) {
			Destroy (child.gameObject);
		}
    
        // Pops the popup entry pushed in ClickOnDeleteButton.
        Stack123.instance.PopData();
		DeleteAllPopUP.SetActive (false);
		DeleteButton.SetActive (false);
		NoReportFound.SetActive (true);
	}

	public void ReportSummeryButton (Button obj)
	{   StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0f));
		// Stores the row's full Name attribute for the summary screen to read.
		PlayerPrefs.SetString ("SelectedLetter", obj.name); 
		// Pops this screen before spawning the summary, and then destroys itself.
		Stack123.instance.PopData ();
		GameObject summeryCard = Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "ReportCardSummary", true); 
		summeryCard.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		Destroy (this.gameObject);
	}

	void Update ()
	{
		// Escape takes the same close path as the back button, but plays no sound and pops nothing
		// from Stack123.
		if ((Input.GetKeyDown (KeyCode.Escape)) && gameInputController.instance.canInput)
        {
            gameInputController.instance.DisableInputForDelay(0.9f);
            Invoke ("CloseInvoke", 0.1f);
			
		}
	}
}
