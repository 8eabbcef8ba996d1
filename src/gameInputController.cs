using UnityEngine;

public class gameInputController : MonoBehaviour 
{
	#region Instance
	private static gameInputController _instance;
	public static gameInputController instance{
		get{
			if(_instance==null)
			{
				_instance=GameObject.FindObjectOfType<gameInputController>();
			}
			return _instance;
		}
	}
	#endregion

	/// <summary>
	/// False while input is off; the screens check it before acting on a tap or key.
	/// </summary>
	public bool canInput = true;

	/// <summary>
	/// Keeps one instance across scene loads; a later copy destroys its own GameObject and returns
	/// before DontDestroyOnLoad.
	/// </summary>
	void Awake()
	{
		if(_instance!=null && _instance.gameObject!=gameObject)
		{
			Destroy(gameObject);
			return;
		}

		_instance=this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Turns input off, and on again after s seconds; a later call starts the wait again.
	/// </summary>
	public void DisableInputForDelay(float s)
	{
		canInput = false;
		CancelInvoke("EnableInput");
		Invoke("EnableInput", s);
	}

	/// <summary>
	/// Turns input off until EnableInput is called.
	/// </summary>
	public void DisableInput()
	{
		CancelInvoke("EnableInput");
		canInput = false;
	}

	public void EnableInput()
	{
		canInput = true;
	}

	// Use this for initialization
	void Start () 
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
