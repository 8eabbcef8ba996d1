/*
 * Lets the user switch four game modes on or off in the shared "ReportCardData" settings document,
 * with at most three of them recorded as off. Start registers this popup on the Stack123 stack and
 * copies each stored "on"/"off" flag into its Toggle. After half a second it clears
 * IsSoundIntialize, so later toggle changes play a click. Each toggle handler writes "on" or "off"
 * straight into the document. ToggleIsOff counts the modes that are off, and once three are off it
 * locks the last toggle that is still on. Closing saves the document as "reportcardsetting" and
 * brings back the settings screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class VisibleMode : MonoBehaviour {

	/// <summary>
	/// Holds the same XDocument object as XmlHandler.xdoc_SettingScreen once Start runs, so every
	/// edit here is visible to XmlHandler even before it is saved.
	/// </summary>
	private XDocument xdoc_VisibleMode;

	/// <summary>
	/// Counts the modes recorded as off. ToggleIsOff raises it to at most 3, and each handler
	/// lowers it when its toggle turns on.
	/// </summary>
	private int countOffSwitch;
	/// <summary>
	/// Holds the element names of the modes recorded as off. When the count reaches 3, ToggleIsOff
	/// uses it to find the single mode still on.
	/// </summary>
	private List<string> listOfModeWhichIsOff = new List<string> ();
	public GameObject tracingMode,countingMode,touch,fillTheBlankMode;
	/// <summary>
	/// Stays true until 0.5 s after Start begins, so handlers that run while the stored values are
	/// applied play no click.
	/// </summary>
	public bool IsSoundIntialize = true;

	/// <summary>
	/// Pops this popup from Stack123 at once, blocks input for 0.9 s and plays the click. The
	/// visual close runs 0.1 s later, so the input block covers both 0.1 s delays of the close
	/// chain.
	/// </summary>
	public void onCloseBtn(){
		if (gameInputController.instance.canInput) {
			Stack123.instance.PopData ();

			Invoke ("CloseInvoke", 0.1f);
			gameInputController.instance.DisableInputForDelay (0.9f);
			StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		}
	}
	/// <summary>
	/// Animates the content out and saves the settings file. After a further 0.1 s it spawns the
	/// settings screen and animates it in.
	/// </summary>
	void CloseInvoke()
	{

		animationPopup._instance.popUpOutAnimation (gameObject.transform.Find ("MainContent").gameObject, 0.0f);

		XmlHandler.SaveXML (xdoc_VisibleMode, "reportcardsetting");
		Invoke ("animOutCall",0.1f);
	}
	void animOutCall()
	{
		GameObject settingScreen = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Setting_Screen", true);
		animationPopup._instance.popUpInAnimation(settingScreen.transform.Find("MainContent").gameObject,0.0f);
	}

	void Update()
	{
		// Escape takes the same delayed close path, but it does not call PopData and does not play
		// the click.
		if (Input.GetKeyDown (KeyCode.Escape) && gameInputController.instance.canInput) {
			gameInputController.instance.DisableInputForDelay (0.9f);
			Invoke ("CloseInvoke", 0.1f);
		}
	}

	void OnDisable()
	{
	}

	IEnumerator Start () {
		Stack123.instance.PushData (gameObject);

		xdoc_VisibleMode = XmlHandler.xdoc_SettingScreen;
		// Only the exact text "on" turns a toggle on; any other value leaves it off.
		if (xdoc_VisibleMode.Element ("ReportCardData").Element ("IsTracingMode").Value == "on") {
			tracingMode.GetComponent<Toggle> ().isOn = true;
		} else {
			tracingMode.GetComponent<Toggle> ().isOn = false;
		}
		if (xdoc_VisibleMode.Element ("ReportCardData").Element ("IsCountingMode").Value == "on") {
			countingMode.GetComponent<Toggle> ().isOn = true;
		} else {
			countingMode.GetComponent<Toggle> ().isOn = false;
		}
		if (xdoc_VisibleMode.Element ("ReportCardData").Element ("IsTouchNumMode").Value == "on") {
			touch.GetComponent<Toggle> ().isOn = true;
		} else {
			touch.GetComponent<Toggle> ().isOn = false;
		}
		if (xdoc_VisibleMode.Element ("ReportCardData").Element ("IsFillBlankMode").Value == "on") {
			fillTheBlankMode.GetComponent<Toggle> ().isOn = true;
		} else {
			fillTheBlankMode.GetComponent<Toggle> ().isOn = false;
		}
		// The handlers run silently during this wait; they are audible only after the flag is
		// cleared.
		yield return new WaitForSeconds (0.5f);
		IsSoundIntialize = false;
	}

	/* ------------------toggle methods-------------- */
	public void TracingModeFlag(Toggle btn)
	{
		if (!IsSoundIntialize) {
			StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));
		}
		if (btn.isOn) {
			// Turning a mode on takes it off the list and lowers the count, so fewer than three
			// modes are off. That is why every toggle is made interactable again before the flag
			// is written as "on".
			listOfModeWhichIsOff.Remove ("IsTracingMode");
			countOffSwitch--;
			IntreactAllToggle ();
			xdoc_VisibleMode.Element ("ReportCardData").Element ("IsTracingMode").Value = "on";
		} else {
			ToggleIsOff ("IsTracingMode");
		}
	}
	public void CountingModeFlag(Toggle btn)
	{
		if (!IsSoundIntialize) {
			StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));
		}
		if (btn.isOn) {
			countOffSwitch--;
			listOfModeWhichIsOff.Remove("IsCountingMode");
			IntreactAllToggle ();
			xdoc_VisibleMode.Element ("ReportCardData").Element ("IsCountingMode").Value = "on";
		} else  {
			ToggleIsOff ("IsCountingMode");
		}
	}

	public void TouchNumModeFlag(Toggle btn)
	{
		if (!IsSoundIntialize) {
			StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));
		}
		if (btn.isOn) {
			listOfModeWhichIsOff.Remove ("IsTouchNumMode");
			countOffSwitch--;
			IntreactAllToggle ();
			xdoc_VisibleMode.Element ("ReportCardData").Element ("IsTouchNumMode").Value = "on";
		} else {
			ToggleIsOff ("IsTouchNumMode");
		}
	}

	public void FillBlankModeFlag(Toggle btn)
	{
		if (!IsSoundIntialize) {
			StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0.0f));
		}
		if (btn.isOn) {
			countOffSwitch--;
			listOfModeWhichIsOff.Remove("IsFillBlankMode");
			IntreactAllToggle ();
			xdoc_VisibleMode.Element ("ReportCardData").Element ("IsFillBlankMode").Value = "on";
		} else {
			ToggleIsOff ("IsFillBlankMode");
		}
	}

	/// <summary>
	/// When fewer than three modes are off, records this one as off and writes "off". Example:
	/// tracing, counting and touch go off, the count reaches 3, and the list lacks IsFillBlankMode,
	/// so only fillTheBlankMode is locked. The else-if chain checks the names in a fixed order and
	/// locks the first missing one. If the count is already 3, nothing is recorded or written.
	/// </summary>
	private void ToggleIsOff(string modeName)
	{
		if(countOffSwitch < 3)
		{
			countOffSwitch++;
			listOfModeWhichIsOff.Add (modeName);
			xdoc_VisibleMode.Element ("ReportCardData").Element (modeName).Value = "off";
			if (countOffSwitch == 3) {
				if (!listOfModeWhichIsOff.Contains ("IsTracingMode")) {
					tracingMode.GetComponent<Toggle> ().interactable = false;
				} else if (!listOfModeWhichIsOff.Contains ("IsCountingMode")) {
					countingMode.GetComponent<Toggle> ().interactable = false;			
				} else if (!listOfModeWhichIsOff.Contains ("IsTouchNumMode")) {
					touch.GetComponent<Toggle> ().interactable = false;
				} else if (!listOfModeWhichIsOff.Contains ("IsFillBlankMode")) {
					fillTheBlankMode.GetComponent<Toggle> ().interactable = false;
				}
			}
		}
	}
		
	/// <summary>
	/// Unlocks all four toggles, reversing any lock set by ToggleIsOff.
	/// </summary>
	private void IntreactAllToggle()
	{
		tracingMode.GetComponent<Toggle>().interactable = true;
		countingMode.GetComponent<Toggle>().interactable = true;
		touch.GetComponent<Toggle>().interactable = true;
		fillTheBlankMode.GetComponent<Toggle>().interactable = true;
	}
}
