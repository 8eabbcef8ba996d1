/*
 * Computes the screen's width-to-height ratio and adjusts UI scaling for narrow screens. The
 * instance getter returns a cached component, else finds an object named AspectManager, else
 * creates a hidden one. Awake publishes the inspector-assigned canvas statically. OnEnable, which
 * follows Awake, then sets the canvas scaler's match to 0.7 when the ratio is below 1.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class AspectManager : MonoBehaviour {
	public Canvas CanvasUI;
	public static Canvas CanvasUIInstance;
	public float ScreenAspect = 1.775f;
	private static AspectManager _instance;

	public static AspectManager instance {
		get {
			if(_instance  == null){
				GameObject go = GameObject.Find("AspectManager");
				if(go != null){
					_instance =	go.GetComponent<AspectManager>();
				}else{
					go = new GameObject("AspectManager");
					go.AddComponent<AspectManager>();
					_instance =	go.GetComponent<AspectManager>();
					go.hideFlags = HideFlags.HideInHierarchy;
				}
			}
			return _instance;
		}
	}

	void Awake () {
		// The first instance registers itself; every instance sets CanvasUIInstance.
		if (_instance == null) {
			_instance = this;
		}

		CanvasUIInstance = CanvasUI;
	}

	void OnEnable(){
		GetAspect ();
	}
	
	public void GetAspect () {
		ScreenAspect = (float)Screen.width / Screen.height;
		if (CanvasUIInstance != null && ScreenAspect < 1.5f) {
			CanvasUIInstance.GetComponent<CanvasScaler>().matchWidthOrHeight=0.7f;
		}
	}
	public float ChangeMainScreeAspect(){
		ScreenAspect = (float)Screen.width / Screen.height;
		float scale;
		if (ScreenAspect < 1.5f) {
			// Example: a 4:3 screen gives a ratio of 1.333, so scale is 1.22/1.333 ≈ 0.915; ratios
			// of 1.5 or more return 1.
			scale=1.22f/ScreenAspect;
		} else {
			scale=1f;
		}
		return scale;
	}
}
