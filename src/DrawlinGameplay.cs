using System.Collections;
using UnityEngine;

/// <summary>
/// The tracing game's screen. Only its close is used here: back to the main screen, as
/// FillTheBlankNum.OnCloseBaloon does.
/// </summary>
public class DrawlinGameplay : MonoBehaviour
{
    public static DrawlinGameplay Drawlineinstance;
    public static int LetterCompletedCount = 0;
    public bool CloseUsingEsc = false;

    void Awake()
    {
        Drawlineinstance = this;
    }

    public void OnBtnClose()
    {
        StartCoroutine(CloseScreen());
    }

    IEnumerator CloseScreen()
    {
        gameInputController.instance.DisableInputForDelay(2.0f);
        CloseUsingEsc = false;
        StartCoroutine(MainScreen.instance.ChangeScreen("MainScreen"));
        yield return new WaitForSeconds(0.86f);
        Destroy(gameObject);
    }
}
