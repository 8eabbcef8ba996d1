using UnityEngine;

public class InputController : MonoBehaviour 
{
	#region Instance
	private static InputController _instance;
	public static InputController instance{
		get{
			if(_instance==null)
			{
				_instance=GameObject.FindObjectOfType<InputController>();
			}
			return _instance;
		}
	}
	#endregion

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

		_instance=GameObject.FindObjectOfType<InputController>();
		DontDestroyOnLoad(gameObject);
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
