using System.Collections;
using UnityEngine;

/// <summary>
/// The counting game's screen. Only its close is used here: back to the main screen, as
/// FillTheBlankNum.OnCloseBaloon does.
/// </summary>
public class CountLearningMode : MonoBehaviour
{
    public static CountLearningMode instance;
    public static int LearnedNumCount = 0;
    public bool CloseUsingEsc = false;

    void Awake()
    {
        instance = this;
    }

    public IEnumerator CloseScreen()
    {
        gameInputController.instance.DisableInputForDelay(2.0f);
        CloseUsingEsc = false;
        StartCoroutine(MainScreen.instance.ChangeScreen("MainScreen"));
        yield return new WaitForSeconds(0.86f);
        Destroy(gameObject);
    }
}
