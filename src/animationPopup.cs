using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grows a popup's MainContent in, and shrinks it out before the popup is destroyed.
/// </summary>
public class animationPopup : MonoBehaviour
{
    public static animationPopup _instance;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void popUpInAnimation(GameObject content, float delay = 0)
    {
        content.transform.localScale = Vector3.zero;
        iTween.ScaleTo(content, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.3f, "delay", delay, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Nothing else destroys the popups, so the popup (MainContent's parent) goes when the shrink ends.
    /// </summary>
    public void popUpOutAnimation(GameObject content, float delay = 0)
    {
        iTween.ScaleTo(content, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.3f, "delay", delay, "easetype", iTween.EaseType.easeOutQuad,
            "oncomplete", "DestroyPopup", "oncompletetarget", gameObject, "oncompleteparams", content));
    }

    /// <summary>
    /// Closes a popup back to the main screen: also fades out and hides the Black-bg shown behind it.
    /// </summary>
    public void popUpCloseAnim(GameObject content)
    {
        popUpOutAnimation(content, 0f);
        GameObject blackBg = Stack123.CanvasUIInstance.transform.Find("Black-bg").gameObject;
        blackBg.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => blackBg.SetActive(false));
    }

    void DestroyPopup(GameObject content)
    {
        Destroy(content.transform.parent.gameObject);
    }
}
