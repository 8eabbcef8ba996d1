/*
 * Builds and launches Android plain-text share intents that carry a game link together with
 * localized message text. Each public button handler blocks input for a moment, plays the click
 * sound and starts a short-delay coroutine. That coroutine checks connectivity and whether the
 * target app is installed, then stores the chosen option and the install flag in fields and starts
 * ShareData. ShareData reads those shared fields after the frame ends to pick the message and,
 * only when the app was found, pins the intent to that package.
 */
using UnityEngine;
using System.Collections;


public class SocialManager : MonoBehaviour {
	
	/// <summary>
	/// Each share coroutine sets this. When it is false, ShareData leaves the intent unpinned, so
	/// the system picks the receiving app.
	/// </summary>
	bool IsAppInstalled;
	/// <summary>
	/// Holds Facebook, Whatsapp, Twitter, Gmail or General. ShareData switches on these exact
	/// strings, so any other value sends an intent with no text.
	/// </summary>
	string selectedSharingOption = string.Empty;
	string FBShareText = string.Empty;
	string WhatsappShareText = string.Empty;
	string TwitterShareText = string.Empty;
	string GmailSubject = string.Empty;
	string GmailShareText_1 = string.Empty;
	string GmailShareText_2 = string.Empty;
	string GmailShareText_3 = string.Empty;
	string GeneralShareText = string.Empty;
	string gameLink = string.Empty;

	void Start () {
		// Texts are fetched only here, so a later locale change is not reflected. Trailing
		// newlines separate the parts from the appended link: the Gmail body is part 1, a newline,
		// part 2, a blank line, part 3, then the link.
		FBShareText = Singleton<LocaleManager>.Instance.GetTextFromID("txt_FBShareText") + "\n";
		WhatsappShareText = Singleton<LocaleManager>.Instance.GetTextFromID("txt_WhatsappShareText");
		TwitterShareText = Singleton<LocaleManager>.Instance.GetTextFromID("txt_TwitterShareText");
		GmailSubject = Singleton<LocaleManager>.Instance.GetTextFromID("txt_GmailSubject");
		GmailShareText_1 = Singleton<LocaleManager>.Instance.GetTextFromID("txt_GmailShareText_1") + "\n";
		GmailShareText_2 = Singleton<LocaleManager>.Instance.GetTextFromID("txt_GmailShareText_2") + "\n\n";
		GmailShareText_3 = Singleton<LocaleManager>.Instance.GetTextFromID("txt_GmailShareText_3");
		GeneralShareText = Singleton<LocaleManager>.Instance.GetTextFromID("txt_GeneralShareText") + "\n\n" + Singleton<LocaleManager>.Instance.GetTextFromID("txt_DownloadNow");
		gameLink = "https://play.google.com/store/apps/details?id=com.lannolin.numbers123.toddler.counting.tracing";
	}

    public bool CheckForAppInstalled(string bundleID)
    {
		// Asks the Android package manager for a launch intent for bundleID. A null result or any
		// thrown exception counts as not installed. It works through the Unity player's current
		// activity, so it needs an Android player.
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject> ("getPackageManager");
		AndroidJavaObject launchIntent = null;
		try{
			launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
		}catch(System.Exception){
		}
		if (launchIntent == null)
			return false;
		else
			return true;
    }

	public bool isInternetAvailable () {
		// Only the carrier-data and local-network states count as online; any other value returns
		// false.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			//Network is Not Available
			return false;
		} else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			return true;
		}else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return true;
		}else{
			return false;
		}
	}

	public void FacebookSharing(){
		// Blocks taps for 1.5 seconds, longer than the 0.3 second wait before sharing, then plays
		// the click and starts the share.
		gameInputController.instance.DisableInputForDelay (1.5f);
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		StartCoroutine (FacebookShare ());
	}
	
	IEnumerator FacebookShare()
	{
		yield return new WaitForSeconds (.3f);
		if (isInternetAvailable ()) {
			IsAppInstalled = CheckForAppInstalled ("com.facebook.katana");
			if (IsAppInstalled) {
				selectedSharingOption = "Facebook";
			} else {
				selectedSharingOption = "General";
			}
			// The Facebook package is passed even when the app is missing. ShareData applies it
			// only when IsAppInstalled is true, so the General text goes out on an unpinned
			// intent.
			StartCoroutine ("ShareData", "com.facebook.katana");
		}
	}

	public void ShareOnWhatsapp(){
		gameInputController.instance.DisableInputForDelay (1.5f);
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		// Started by name, so the string must match the coroutine method exactly.
		StartCoroutine ("WhatsappShare");
	}

	IEnumerator WhatsappShare()
	{
		yield return new WaitForSeconds (.2f);
		// Here the install check comes before the connectivity check, so an installed WhatsApp is
		// targeted even offline. The General fallback still needs a connection.
		IsAppInstalled = CheckForAppInstalled ("com.whatsapp");
		if (IsAppInstalled) {
			selectedSharingOption = "Whatsapp";
			StartCoroutine ("ShareData", "com.whatsapp");
		} else if (isInternetAvailable ()) {
			selectedSharingOption = "General";
			// The "null" string is never used as a package, because IsAppInstalled is false on
			// this path.
			StartCoroutine ("ShareData", "null");
		}
	}

	public void ShareOnTwitter(){
		gameInputController.instance.DisableInputForDelay (1.5f);
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		StartCoroutine ("TwitterShare");
	}
	
	IEnumerator TwitterShare()
	{
		yield return new WaitForSeconds (.2f);
		if (isInternetAvailable ()) {
			IsAppInstalled = CheckForAppInstalled ("com.twitter.android");
			if (IsAppInstalled) {
				selectedSharingOption = "Twitter";
			} else {
				selectedSharingOption = "General";
			}
			StartCoroutine ("ShareData", "com.twitter.android");
		}
	}

	public void ShareOnGmail(){
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		StartCoroutine ("GmailShare");
		// Gmail and General disable input after the coroutines start, and for 1.0 second instead
		// of 1.5.
		gameInputController.instance.DisableInputForDelay (1.0f);
	}
	
	IEnumerator GmailShare()
	{
		yield return new WaitForSeconds (.2f);
		if (isInternetAvailable ()) {
			IsAppInstalled = CheckForAppInstalled ("com.google.android.gm");
			if (IsAppInstalled) {
				selectedSharingOption = "Gmail";
			} else {
				selectedSharingOption = "General";
			}
			StartCoroutine ("ShareData", "com.google.android.gm");
		}
	}

	public void GeneralShare(){
		StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));
		StartCoroutine ("GeneralShareUpdate");
		gameInputController.instance.DisableInputForDelay (1.0f);
	}
	
	IEnumerator GeneralShareUpdate(){
		yield return new WaitForSeconds (.2f);
		if (isInternetAvailable ()) {
			selectedSharingOption = "General";
			// Cleared explicitly because an earlier share may have left it true, which would make
			// ShareData call setPackage with "null".
			IsAppInstalled = false;
			StartCoroutine ("ShareData", "null");
			}
	}

	/// <summary>
	/// Reads selectedSharingOption and IsAppInstalled only after the frame ends, so callers must
	/// set both before starting it. Another share tap in that frame overwrites them.
	/// </summary>
	IEnumerator ShareData(string PackageName){
		yield return new WaitForEndOfFrame ();
		// In the editor the coroutine ends without sharing anything.
		if (!Application.isEditor) {
			//Create intent for action send
			AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject> ("setAction", intentClass.GetStatic<string> ("ACTION_SEND"));
			//put text and subject extra
			intentObject.Call<AndroidJavaObject> ("setType", "text/plain");
			// Only Gmail adds a subject; every other option puts its message plus gameLink in
			// EXTRA_TEXT.
			switch (selectedSharingOption) {
			case "Facebook":
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), FBShareText + gameLink);
				break;
			case "Whatsapp":
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), WhatsappShareText + gameLink);
				break;
			case "Twitter":
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), TwitterShareText + gameLink);
				break;
			case "Gmail":
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_SUBJECT"), GmailSubject);
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), GmailShareText_1 + GmailShareText_2 + GmailShareText_3 + gameLink);
				break;
			case "General":
				intentObject.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_TEXT"), GeneralShareText + gameLink);
				break;
			default:
				break;
			}
			// Pinning limits delivery to that app. Without it, any app that accepts text/plain can
			// receive the intent.
			if (IsAppInstalled) {
				intentObject.Call<AndroidJavaObject> ("setPackage", PackageName);
			}
			//call startActivity
			AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
			// The intent is started directly from the Unity activity, with no chooser wrapped
			// around it.
			currentActivity.Call ("startActivity", intentObject);
		}
	}
}
