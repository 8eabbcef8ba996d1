/*
 * Shows an information popup. Start registers it on Stack123, shows its Share object and gives its
 * Scroll area a fixed position and size. Closing by button or Escape animates the content out.
 * After 0.1 s it reopens either the settings screen or the more-apps screen, chosen by
 * ConstantData.IsScreenName; any other value opens nothing.
 */
using UnityEngine;

public class WhyItsFree : MonoBehaviour {

	void Start()
	{
		Stack123.instance.PushData(this.gameObject);
		gameObject.transform.Find("MainContent/BackGround/Share").gameObject.SetActive(true);
		// Both values are set in code when the popup starts, so they override whatever the prefab
		// stores for Scroll.
		gameObject.transform.Find("MainContent/BackGround/Scroll").GetComponent<RectTransform>().anchoredPosition3D=new Vector3(1,45,0);
		gameObject.transform.Find("MainContent/BackGround/Scroll").GetComponent<RectTransform>().sizeDelta=new Vector2(652,350);
	}

	void OnDisable()
	{
	}

	public void OnCloseBtn()
	{
		if (gameInputController.instance.canInput) {
			gameInputController.instance.DisableInputForDelay (0.9f);
			Stack123.instance.PopData ();
			StartCoroutine (gamePlaySound.instance.PlayBtnClip (gamePlaySound.instance.btnClick, 0.0f));

			Invoke ("CloseInvoke", 0.1f);
		}
	}

	void CloseInvoke()
	{
		animationPopup._instance.popUpOutAnimation (gameObject.transform.Find ("MainContent").gameObject, 0.0f);
		Invoke ("animOutCall", 0.1f);
	}

	void animOutCall()
	{
		// The string names the screen this popup was opened from, so closing returns there.
		if (ConstantData.IsScreenName == "SettingMenu") {
			GameObject settingScreen = Stack123.instance.SpawnObjectFromResource("UIPrefeb", "Setting_Screen", true);
			animationPopup._instance.popUpInAnimation(settingScreen.transform.Find("MainContent").gameObject,0.0f);
		} else if(ConstantData.IsScreenName == "MoreApps") {
			GameObject moreApps = Stack123.instance.SpawnObjectFromResource("UIPrefeb/Mode", "MoreApps", true);
			animationPopup._instance.popUpInAnimation(moreApps.transform.Find("MainContent").gameObject,0.0f);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && gameInputController.instance.canInput) {
			gameInputController.instance.DisableInputForDelay (0.9f);
			Invoke ("CloseInvoke", 0.1f);
		}
	}
}
