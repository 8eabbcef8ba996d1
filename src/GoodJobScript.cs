using System.Collections;
using UnityEngine;

/// <summary>
/// The GoodJob prefab's script: once shown and its animation played, it lets the NextButton back
/// in, as FillTheBlankNum.WhenNextButton does, so that play goes on.
/// </summary>
public class GoodJobScript : MonoBehaviour
{
    public static GoodJobScript instance;

    void OnEnable()
    {
        instance = this;
        StartCoroutine(onNext());
    }

    public IEnumerator onNext()
    {
        yield return new WaitForSeconds(3f);
        CloseAnim.instance.CanNext = true;
        Transform nextButton = transform.parent.parent.Find("GameplayClose/NextButton");
        if (nextButton)
        {
            iTween.MoveTo(nextButton.gameObject, iTween.Hash("y", -4f, "speed", 2.2f));
        }
    }
}
