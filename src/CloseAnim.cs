using UnityEngine;

/// <summary>
/// The GameplayClose prefab's script. Its close button closes the mode that Location names; its
/// next button, once a round lets it (CanNext), moves back out and goes on to the next round.
/// </summary>
public class CloseAnim : MonoBehaviour
{
    public static CloseAnim instance;
    public string Location;
    public bool CanNext;

    private float nextButtonOutY;

    void Awake()
    {
        instance = this;
        nextButtonOutY = transform.Find("NextButton").localPosition.y;
    }

    public void OnCloseButton()
    {
        if (gameInputController.instance.canInput)
        {
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
            // The close runs on the mode's screen, because this object goes at once.
            if (Location == "FillTheBlank")
            {
                FillTheBlankNum.instanceFillBlank.StartCoroutine(FillTheBlankNum.instanceFillBlank.OnCloseBaloon());
            }
            else if (Location == "TouchNumber")
            {
                TouchNumMode.instanceTouchMode.StartCoroutine(TouchNumMode.instanceTouchMode.OnClose());
            }
            Destroy(gameObject);
        }
    }

    public void OnNextButton()
    {
        if (CanNext && gameInputController.instance.canInput)
        {
            CanNext = false;
            StartCoroutine(gamePlaySound.instance.PlayBtnClip(gamePlaySound.instance.btnClick, 0f));
            iTween.MoveTo(transform.Find("NextButton").gameObject, iTween.Hash("y", nextButtonOutY, "islocal", true, "time", 0.5f));
            StartCoroutine(FillTheBlankNum.instanceFillBlank.OnNextButtonClick());
        }
    }
}
