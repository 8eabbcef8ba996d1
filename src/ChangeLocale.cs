/*
 * Shows the current language code in a child Text. On a button press it toggles LocaleManager
 * between EN and HI, and any code other than EN switches to EN.
 */
using UnityEngine;
using UnityEngine.UI;


public class ChangeLocale : MonoBehaviour {

	void Start () {
		gameObject.GetComponentInChildren<Text> ().text = LocaleManager.Instance.currentLocale.languageLocale;
	}

	public void OnLocaleChangeButtonPressed ()
	{
		if (LocaleManager.Instance.currentLocale.languageLocale == "EN") {
			LocaleManager.Instance.ChangeLocale ("HI");
		} else {
			LocaleManager.Instance.ChangeLocale ("EN");
		}
		gameObject.GetComponentInChildren<Text> ().text = LocaleManager.Instance.currentLocale.languageLocale;
	}
}
