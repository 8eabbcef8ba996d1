/*
 * Loads four XML documents into static fields in Awake and writes them back on pause and on quit.
 * On first run it copies the defaults from Resources into persistentDataPath. Start chooses the
 * opening flow: with country code IN, a language popup is shown first until a language is chosen;
 * otherwise English is set as the default. AdjustMainScreen counts the enabled modes and fires the
 * matching intro trigger. A tap after language selection ends the intro early through OnWithDelay,
 * and the DisableAnimator animation event then shows the logo, schedules music and restores input.
 * A 24-hour period stored in PlayerPrefs resets the sticker and gift collections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using DG.Tweening;
using System.IO;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class XmlHandler : MonoBehaviour
{
	/// <summary>
	/// Only GetCountryCode sets this, and only on Android. Elsewhere it stays empty, so the "IN"
	/// branches never run.
	/// </summary>
	public static string CountryCode = string.Empty;
	public static string systemLanguage = string.Empty;

	/// <summary>
	/// OldTime marks the start of the current 24-hour period, and TimePassed holds the whole hours
	/// elapsed since then.
	/// </summary>
	private DateTime OldTime;
	private DateTime NewTime;
	private int TimePassed;

	/// <summary>
	/// These documents are shared by reference with other scripts, which edit them in place; for
	/// example, VisibleMode changes the settings document.
	/// </summary>
	public static XDocument xdoc_SettingScreen;
	public static XDocument xdoc_StickerCollection;
	public static XDocument xdoc_ToyCollection;
	public static XDocument xdoc_TracingData;

	XElement[] ToyItems;
	XElement[] StickerItems;

	/// <summary>
	/// Only the first instance is stored, but every Awake still reloads all four static documents.
	/// </summary>
	public static XmlHandler instance;

	/// <summary>
	/// Holds the names of the enabled modes in a fixed order; only its Count is read.
	/// </summary>
	ArrayList ModeList;

	GameObject MainscreeParent;

	public bool isStopAnim;
	public AudioClip GladURHere;

	/// <summary>
	/// Records which intro trigger was fired, so OnWithDelay can fire the matching "end" trigger.
	/// </summary>
	public string triggerName;

	public bool islionGladAnim;

	void Awake ()
	{	
		if (instance == null) {
			instance = this;
		}
		xdoc_SettingScreen = ReadXdoc ("reportcardsetting");
		xdoc_StickerCollection = ReadXdoc ("StickerCollection");
		xdoc_ToyCollection = ReadXdoc ("GiftCollection");
		xdoc_TracingData = ReadXdoc ("TracingXml");

		// A stored value of 1 or 0 sets the flag; any other value leaves it at its default of
		// false.
		if (PlayerPrefs.GetInt ("isBothSelected", 0) == 1) {
			isBothSelected = true;
		} else if (PlayerPrefs.GetInt ("isBothSelected", 0) == 0) {
			isBothSelected = false;
		}

		GetCountryCode ();
	}

	AndroidJavaClass PluginCountryCode;
	AndroidJavaObject ActivityCountryCode;

	/// <summary>
	/// On the first Android run, while no code is stored, this resets LanguageSelection to 0 and
	/// asks the plugin for the country. A result of "NA" is not stored, so the query repeats on the
	/// next launch. The device language is fetched on every launch.
	/// </summary>
	void GetCountryCode(){
		if (Application.platform==RuntimePlatform.Android) {
			PluginCountryCode = new AndroidJavaClass ("lannolin.countrycode.GetCountryCodeFunction");
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			ActivityCountryCode = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");

				if (!PlayerPrefs.HasKey ("CountryCode")) {
				PlayerPrefs.SetInt("LanguageSelection", 0);
					CountryCode = PluginCountryCode.CallStatic<string> ("GetCountryCode", ActivityCountryCode);
					if (CountryCode != "NA") {
						PlayerPrefs.SetString ("CountryCode", CountryCode); 
					}
				} else {
					CountryCode = PlayerPrefs.GetString ("CountryCode");
				}
				systemLanguage = PluginCountryCode.CallStatic<string> ("GetDeviceLanguage", ActivityCountryCode);
		}
	}
	void OnApplicationPause (bool pauseStatus)
	{
		SaveXML(xdoc_SettingScreen,"reportcardsetting");
		SaveXML(xdoc_StickerCollection,"StickerCollection");
		SaveXML(xdoc_ToyCollection,"GiftCollection");
		SaveXML(xdoc_TracingData,"TracingXml");
	}

	void OnApplicationQuit()
	{
		SaveXML(xdoc_SettingScreen,"reportcardsetting");
		SaveXML(xdoc_StickerCollection,"StickerCollection");
		SaveXML(xdoc_ToyCollection,"GiftCollection");
		SaveXML(xdoc_TracingData,"TracingXml");
	}

	//load and return xml content
	public static XDocument ReadXdoc(string XmlName){
		XDocument xdoc;
		if(fileExists(XmlName)){
			byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + XmlName + ".xml");
			string xmlText = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			xdoc = XDocument.Parse(xmlText);
		}
		else{
			string xmlText = Resources.Load ("DataFiles/" + XmlName).ToString ();
			xdoc = XDocument.Parse (xmlText);
			byte[] bytes = Encoding.UTF8.GetBytes (xdoc.ToString ());
			File.WriteAllBytes (Application.persistentDataPath + "/" + XmlName + ".xml", bytes);
		}
		return xdoc;
	}

	public static void SaveXML(XDocument xDoc , string fileName){
		// Overwrites the whole file. XDocument.ToString does not include the XML declaration.
		byte[] bytes = Encoding.UTF8.GetBytes (xDoc.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/" + fileName + ".xml", bytes);
	}

	public static bool fileExists(string fileName){
		return File.Exists (Application.persistentDataPath + "/" + fileName + ".xml") ? true : false;
	}
	/// <summary>
	/// Shows the main screen that Start hid while the language popup was open.
	/// </summary>
	public void OnLanguagePopupClose(){
		AdjustMainScreen ();
	}

	// Use this for initialization
	void Start () {
		triggerName = string.Empty;

		MainscreeParent = transform.Find ("MainScreenParent").gameObject;
		ModeList = new ArrayList ();
		// Until a language is chosen, this hides the main screen: it deactivates the parent,
		// scales it to zero, disables MainScreen and hides three buttons. AdjustMainScreen undoes
		// all of this.
		if (CountryCode == "IN" || CountryCode == "in") {
			if (PlayerPrefs.GetInt ("LanguageSelection", 0) == 0) {
				Stack123.instance.SpawnObjectFromResource ("UIPrefeb", "SelectLanguage", true);
				MainscreeParent.gameObject.SetActive (false);
				MainscreeParent.transform.localScale = Vector3.zero;
				MainscreeParent.transform.Find ("MainScreen").GetComponent<MainScreen> ().enabled = false;
				transform.Find ("MainBack/Setting-Button").gameObject.SetActive (false);
				transform.Find ("MainBack/Gift-Sticker").gameObject.SetActive (false);
				transform.Find ("MainBack/MoreApps").gameObject.SetActive (false);
			} else {
				AdjustMainScreen ();
			}
		} else {
			if (PlayerPrefs.GetInt ("LanguageSelection", 0) == 0) {
				//set default language - English
				PlayerPrefs.SetInt ("LanguageSelection", 1);
				Singleton<LocaleManager>.Instance.ChangeLocale("EN");
			}
				AdjustMainScreen ();

		}

		// A missing key reads as 0, so the first launch also starts a period here and stores the
		// current time as text.
		if (PlayerPrefs.GetInt ("IsNewDay") == 0) {
			PlayerPrefs.SetInt ("IsNewDay", 1);
			OldTime = System.DateTime.Now;
			PlayerPrefs.SetString ("FirstTime", OldTime.ToString ());
		}

		NewTime = DateTime.Now;
		// If the stored text does not parse, OldTime becomes DateTime.MinValue and TimePassed far
		// exceeds 24. Example: FirstTime of 10:00 yesterday and now 11:30 gives 25.5 h, which is
		// truncated to 25 and triggers the reset.
		DateTime.TryParse(PlayerPrefs.GetString("FirstTime"), out OldTime);
		TimePassed = (int)(NewTime - OldTime).TotalHours;


		if (PlayerPrefs.GetInt ("IsShowMode", 1) == 1) {
			ConstantData.IsShowModel = true;
		} else {
			ConstantData.IsShowModel = false;
		}

		if (PlayerPrefs.GetInt ("StopBtwn", 1) == 1) {
			ConstantData.StopBtwn = true;
		} else {
			ConstantData.StopBtwn = false;
		}

		// Xml sticker Data handler
		if(PlayerPrefs.GetInt("XmlUpdateVersion_1", 0) == 0){
			PlayerPrefs.SetInt("XmlUpdateVersion_1",1);
			if(xdoc_StickerCollection.Element("StickerData").Element("sticker") != null)
			{
				var items = xdoc_StickerCollection.Element("StickerData").Elements ("sticker").ToArray();
				if (items.Length >= 25) {
					for (int i = 0; i <= items.Length - 25; i++) {
						items [i].Remove ();
					}
				}
			}
			var childs = new List<XElement>(xdoc_StickerCollection.Root.Elements("sticker"));
			foreach(XElement elem in childs){
				if(elem.Attribute("parent") == null){
					XAttribute attr = new XAttribute("parent",string.Empty);
					elem.Add(attr);
				}
			}
			SaveXML(xdoc_StickerCollection,"StickerCollection");
		}

		// chekcing for the new day
		if(TimePassed >= 24){
			PlayerPrefs.SetInt ("IsNewDay", 0);
			OldTime = System.DateTime.Now;
			PlayerPrefs.SetString ("FirstTime", OldTime.ToString ());
			ClearStickerAndToys ();
		}
	}

	public bool isBothSelected;

	void Update() {
		// Each press schedules its own OnWithDelay call, so repeated taps fire the end trigger
		// repeatedly.
		if(Input.GetMouseButtonDown(0) && PlayerPrefs.GetInt("LanguageSelection",0) == 1)
		{
			Invoke ("OnWithDelay", 0.4f);
		}
	}

	/// <summary>
	/// Sets isStopAnim even when triggerName is still empty, which makes DisableAnimator take its
	/// fast path.
	/// </summary>
	void OnWithDelay() {
		if(triggerName == "mode2")
		{
			gameObject.GetComponent<Animator>().SetTrigger("mode2end");
		}
		else if(triggerName == "mode3")
		{
			gameObject.GetComponent<Animator>().SetTrigger("mode3end");
		}
		else if(triggerName == "mode1")
		{
			gameObject.GetComponent<Animator>().SetTrigger("mode1end");
		}
		else if(triggerName == "mode4")
		{
			gameObject.GetComponent<Animator>().SetTrigger("mode4end");
		}
		isStopAnim = true;
	}

	void AdjustMainScreen()
	{
		transform.Find ("MainBack/Setting-Button").gameObject.SetActive (true);
		transform.Find ("MainBack/Gift-Sticker").gameObject.SetActive (true);
		transform.Find ("MainBack/MoreApps").gameObject.SetActive (true);
		MainscreeParent.gameObject.SetActive (true);
		if (!MainscreeParent.transform.Find ("MainScreen").GetComponent<MainScreen> ().enabled) {
		MainscreeParent.transform.Find ("MainScreen").GetComponent<MainScreen> ().enabled = true;		
		}
		// Example: tracing and counting on, the other two off, gives Count 2 and the "mode2"
		// trigger. A count of 0 fires no trigger and leaves triggerName unchanged.
		ModeList.Clear ();
		if (xdoc_SettingScreen.Element ("ReportCardData").Element ("IsTracingMode").Value == "on") {
			ModeList.Add ("Tracing");
		}
		if (xdoc_SettingScreen.Element ("ReportCardData").Element ("IsCountingMode").Value == "on") {
			ModeList.Add ("Counting");
		}
		if (xdoc_SettingScreen.Element ("ReportCardData").Element ("IsTouchNumMode").Value == "on") {
			ModeList.Add ("TouchNum");
		}
		if (xdoc_SettingScreen.Element ("ReportCardData").Element ("IsFillBlankMode").Value == "on") {
			ModeList.Add ("FillBlank");
		}
		if (ModeList.Count == 2) {
			gameObject.GetComponent<Animator> ().SetTrigger ("mode2");
			triggerName = "mode2";
		} else if (ModeList.Count == 3) {
			gameObject.GetComponent<Animator> ().SetTrigger ("mode3");
			triggerName = "mode3";
		} else if (ModeList.Count == 1) {
			gameObject.GetComponent<Animator> ().SetTrigger ("mode1");
			triggerName = "mode1";
		} else if (ModeList.Count == 4) {
			gameObject.GetComponent<Animator> ().SetTrigger ("mode4");
			triggerName = "mode4";
		}
		if (PlayerPrefs.GetInt ("isBgMusic", 1) == 1) {
			transform.Find ("MainBack/MainBackground").GetComponent<AudioSource> ().Play ();
		}
		if (PlayerPrefs.GetInt ("isSound", 1) == 1) {
			transform.Find ("MainScreenParent/MainScreen/plane").GetComponent<AudioSource> ().Play ();
		}
		// Input stays off during the intro until DisableAnimator sets canInput and later calls
		// EnableInput.
		gameInputController.instance.DisableInput ();
	}

	void ClearStickerAndToys(){
		
		// Replaces both static documents with new parses of the defaults and overwrites their
		// files. Scripts that kept the old objects no longer see the current data.
		string stickerXml = Resources.Load ("DataFiles/StickerCollection").ToString ();
		xdoc_StickerCollection = XDocument.Parse (stickerXml);
		byte[] bytes = Encoding.UTF8.GetBytes (xdoc_StickerCollection.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/StickerCollection.xml", bytes);

		string giftXml = Resources.Load ("DataFiles/GiftCollection").ToString ();
		xdoc_ToyCollection = XDocument.Parse (giftXml);
		byte[] bytes1 = Encoding.UTF8.GetBytes (xdoc_ToyCollection.ToString ());
		File.WriteAllBytes (Application.persistentDataPath + "/GiftCollection.xml", bytes1);
	}

	/// <summary>
	/// Called by the intro animation's event at its end.
	/// </summary>
	private void DisableAnimator()
	{
		// With isStopAnim set after a tap, the logo animator runs 75 times faster and music starts
		// after 0.1 s. Otherwise the logo sound plays (if sound is on) and music starts after 3 s.
		// Input is enabled after 1.5 s in both cases.
		gameObject.GetComponent<Animator> ().enabled = false;
		gameInputController.instance.canInput = true;
		var gladAnim = transform.Find ("Logo_animation").gameObject;
		gladAnim.SetActive (true);

		if (CountryCode == "IN" || CountryCode == "in") {
			gladAnim.transform.Find ("pop-up").GetComponent<Image> ().enabled = true;
			gladAnim.transform.Find ("pop-up/Text").GetComponent<Text> ().enabled = true;
		} else {
			gladAnim.transform.Find ("pop-up").GetComponent<Image> ().enabled = false;
			gladAnim.transform.Find ("pop-up/Text").GetComponent<Text> ().enabled = false;
		}

		if (isStopAnim) {
			gladAnim.GetComponent<Animator> ().speed = 75.0f;
			Invoke ("playBackgroundSound", 0.1f);
		} else {
			if (PlayerPrefs.GetInt ("isSound", 1) == 1) {
				gladAnim.GetComponent<AudioSource> ().Play ();
			}
			Invoke ("playBackgroundSound", 3.0f);
		}
		Invoke ("EnableInput", 1.5f);
	}

	public void playBackgroundSound()
	{
		// Stops the background source started by AdjustMainScreen before the BgmusicChange source
		// takes over.
		transform.Find("MainBack/MainBackground").GetComponent<AudioSource>().Stop();

		ConstantData.IsLogoAnimation = true;

		// islionGladAnim makes the lion coroutine start only once per instance, however often this
		// method runs.
		if (!islionGladAnim) {
			islionGladAnim = true;
			StartCoroutine (LionAnimationScript.instance.MainScreenLion ());
		}
		BgmusicChange.BgSource.enabled = true;
		if (PlayerPrefs.GetInt ("isBgMusic", 1) == 1) {
			BgmusicChange.BgSource.Play ();
			// iTween.AudioFrom animates the source from volume 0.25 back to its current volume
			// over 1.3 s.
			iTween.AudioFrom(MainScreen.instance.gameObject, iTween.Hash("audiosource",BgmusicChange.BgSource, "volume",0.25f, "time",1.3f, "easetype",iTween.EaseType.linear));
		}
		// Drops any pending scheduled call of this method, so a call made directly is not repeated
		// by the scheduled one.
		CancelInvoke ("playBackgroundSound");
	}

	void EnableInput(){
		gameInputController.instance.EnableInput ();
	}


}
