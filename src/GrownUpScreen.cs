/*
 * Implements a grown-up check that shows four random digits spelled as localized words, and opens
 * the settings screen only when the same four digits are typed. Start builds both the displayed
 * words and the expected digit string cmprDigit. OnNumberClick and OnInputBack, driven by buttons
 * or by the PC keys polled in Update, edit inputTxt up to four characters. A full match schedules
 * OnStringMatch, which rechecks the input, pops this screen from Stack123 and spawns
 * Setting_Screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class GrownUpScreen : MonoBehaviour 
{
	private Transform container;
	private string displayTxt;

	private string inputTxt;
	private string txtDigit;

	/// <summary>
	/// Expected answer. It starts null, and C# string concatenation treats that as empty, so four
	/// passes give a string such as "3071".
	/// </summary>
	private string cmprDigit;

	private GameObject backBtn;

	/// <summary>
	/// Locale IDs for the digits 0 to 9, indexed by the digit itself.
	/// </summary>
	string[] numberTxt=new string[10];

    void OnDisable()
    {
        // Restores raycasting on the main screen's more-apps button whenever this screen is
        // disabled.
        MainScreen.instance.MoreAppBtn.GetComponent<GraphicRaycaster>().enabled = true;
    }

	void Start()
	{
        Stack123.instance.PushData(gameObject);

        container = transform.Find("MainContent/Container");

		// The display starts from whatever txt_Number already shows, and the digit words are
		// appended to it.
		displayTxt=container.Find("txt_Number").GetComponent<Text>().text;
		inputTxt=container.Find("InputBg/InputText").GetComponent<Text>().text;

		backBtn=container.Find("InputBack").gameObject;

		for(int i=0;i<10;i++)
		{
			if(i==0)
			{
				numberTxt[i]="Zero";
			}
			else if(i==1)
			{
				numberTxt[i]="One";
			}
			else if(i==2)
			{
				numberTxt[i]="Two";
			}
			else if(i==3)
			{
				numberTxt[i]="Three";
			}
			else if(i==4)
			{
				numberTxt[i]="Four";
			}
			else if(i==5)
			{
				numberTxt[i]="Five";
			}
			else if(i==6)
			{
				numberTxt[i]="Six";
			}
			else if(i==7)
			{
				numberTxt[i]="Seven";
			}
			else if(i==8)
			{
				numberTxt[i]="Eight";
			}
			else if(i==9)
			{
				numberTxt[i]="Nine";
			}
		}


		// For digits 3, 0, 7, 1 this yields cmprDigit "3071" and appends "Three, Zero, Seven, One"
		// in the current locale. The label is written only on the last pass.
		for(int i=0;i<4;i++)
		{
			int num=Random.Range(0,10);
			cmprDigit+=num.ToString();
			if(i==3)
			{
				
				displayTxt +=Singleton<LocaleManager>.Instance.GetTextFromID(numberTxt[num]);
				container.Find("txt_Number").GetComponent<Text>().text=displayTxt;
			}
			else
			{
				displayTxt+= Singleton<LocaleManager>.Instance.GetTextFromID(numberTxt[num])+", ";
			}
			Singleton<LocaleManager>.Instance.ChangeFontForText(container.Find("txt_Number").GetComponent<Text>());
		}
	}

	public void btnAnim(GameObject btn)
	{
		btn.GetComponent<Animator>().SetTrigger("Click");
	}

	public void OnNumberClick(string num)
	{
		StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick,0f));
		// Digits beyond four are ignored, so a wrong full entry must be erased with back before
		// trying again.
		if(inputTxt.Length<4)
		{
			inputTxt +=num;
			container.Find("InputBg/InputText").GetComponent<Text>().text=inputTxt;

			if(inputTxt.Length>0)
			{
				backBtn.SetActive(true);
			}
			if(inputTxt.Length==4 && inputTxt==cmprDigit)
			{
				// The 0.2 s delay lets the fourth digit appear before the screen changes.
				Invoke("OnStringMatch",0.2f);
			}
		}

	}
	public void OnInputBack()
	{
		StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick,0f));
		// Removes one character; the back button hides once the last digit is gone, and empty
		// input changes nothing beyond the click sound.
		if(inputTxt.Length>1)
		{
			inputTxt=inputTxt.Substring(0,inputTxt.Length-1);
			container.Find("InputBg/InputText").GetComponent<Text>().text=inputTxt;
		}
		else if(inputTxt.Length==1)
		{
			inputTxt=string.Empty;
			container.Find("InputBg/InputText").GetComponent<Text>().text=inputTxt;
			backBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Closes through the popup animation 0.1 s later, and only while input is allowed.
	/// </summary>
	public void OnCloseButtonPressed()
	{
	    if (gameInputController.instance.canInput) 
		{
			gameInputController.instance.DisableInputForDelay (0.9f);

			StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick,0f));
			Stack123.instance.PopData();
			Invoke("CloseInvoke",0.1f);
			MainScreen.instance.planesoundPlay ();
		}             
	}
	void CloseInvoke()
	{
		animationPopup._instance.popUpCloseAnim(gameObject.transform.Find("MainContent").gameObject);
	}

	void OnStringMatch()
	{
		// Rechecks the match because input may have changed during the 0.2 s delay.
		if(string.Equals(cmprDigit,inputTxt) && gameInputController.instance.canInput)
		{
            Stack123.instance.PopData();

			gameInputController.instance.DisableInputForDelay (1.5f);
			animationPopup._instance.popUpOutAnimation (gameObject.transform.Find ("MainContent").gameObject, 0f);

			Invoke("animCallSetting",0.1f);
		}

	}
	void animCallSetting()
	{
		GameObject Container = Stack123.instance.SpawnObjectFromResource("UIPrefeb","Setting_Screen",true);
		animationPopup._instance .popUpInAnimation(Container.transform.Find("MainContent").gameObject,0f);


	}
	void Update()
	{
		// Escape closes through the same popup animation as the close button, without its sound or
		// stack pop.
		if(Input.GetKeyDown(KeyCode.Escape) && gameInputController.instance.canInput)
		{
			gameInputController.instance.DisableInputForDelay(0.9f);
			Invoke("CloseInvoke",0.1f);
		}

		// Code For Pc numberinput
		if (Input.GetKeyDown(KeyCode.Alpha0)||Input.GetKeyDown(KeyCode.Keypad0)) 
		{
			OnNumberClick ("0");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha1)||Input.GetKeyDown(KeyCode.Keypad1)) 
		{
			OnNumberClick ("1");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha2)||Input.GetKeyDown(KeyCode.Keypad2)) 
		{
			OnNumberClick ("2");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha3)||Input.GetKeyDown(KeyCode.Keypad3)) 
		{
			OnNumberClick ("3");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha4)||Input.GetKeyDown(KeyCode.Keypad4)) 
		{
			OnNumberClick ("4");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha5)||Input.GetKeyDown(KeyCode.Keypad5)) 
		{
			OnNumberClick ("5");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha6)||Input.GetKeyDown(KeyCode.Keypad6)) 
		{
			OnNumberClick ("6");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Keypad7)) 
		{
			OnNumberClick ("7");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha8)||Input.GetKeyDown(KeyCode.Keypad8)) 
		{
			OnNumberClick ("8");
		} 
		else if (Input.GetKeyDown(KeyCode.Alpha9)||Input.GetKeyDown(KeyCode.Keypad9)) 
		{
			OnNumberClick ("9");
		} 
		else if (Input.GetKeyDown(KeyCode.Backspace)) 
		{
			OnInputBack ();
		}
	
	}



}
