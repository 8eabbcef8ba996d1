/*
 * Silences the plane sound while this popup shows; restarts it if music and isSound are on.
 */
using LannoLin.Controllers;
using UnityEngine;

public class LionPopUpControl : MonoBehaviour {

	void OnEnable(){
MainScreen.instance.planesoundStop();
	}

	void OnDisable(){
		if (AudioManager.isBGMusicEnabled && PlayerPrefs.GetInt("isSound",1)==1)
			MainScreen.planeFan.Play();
	}
}
