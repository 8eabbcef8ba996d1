using System.Collections;
using UnityEngine;

/// <summary>
/// The touch-number game's screen. Only its close is used here: back to the main screen, as
/// FillTheBlankNum.OnCloseBaloon does.
/// </summary>
public class TouchNumMode : MonoBehaviour
{
    public static TouchNumMode instanceTouchMode;
    public static int touchedNumberCount = 0;
    public bool CloseUsingEsc = false;

    void Awake()
    {
        instanceTouchMode = this;
    }

    public IEnumerator OnClose()
    {
        gameInputController.instance.DisableInputForDelay(2.0f);
        CloseUsingEsc = false;
        StartCoroutine(MainScreen.instance.ChangeScreen("MainScreen"));
        yield return new WaitForSeconds(0.86f);
        Destroy(gameObject);
    }
}
