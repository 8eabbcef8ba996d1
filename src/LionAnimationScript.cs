using System.Collections;
using LannoLin.Controllers;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The main screen's lion: greets once a session with XmlHandler's GladURHere clip, then idles.
/// </summary>
public class LionAnimationScript : MonoBehaviour
{
    public static LionAnimationScript instance;
    public SkeletonAnimation LionSkeletonAnimation;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
        LionSkeletonAnimation.state.Complete += LionAnimationsCompleteCallbacks;
    }

    void OnDestroy()
    {
        LionSkeletonAnimation.state.Complete -= LionAnimationsCompleteCallbacks;
    }

    /// <summary>
    /// The greeting sound plays only when sound is on.
    /// </summary>
    public IEnumerator MainScreenLion()
    {
        yield return new WaitForSeconds(0f);
        LionSkeletonAnimation.state.ClearTracks();
        LionSkeletonAnimation.state.SetAnimation(0, "Glad_You_Are_Here", false);
        if (AudioManager.IsBtnSound)
        {
            GetComponent<AudioSource>().PlayOneShot(XmlHandler.instance.GladURHere);
        }
    }

    void LionAnimationsCompleteCallbacks(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if (state.ToString().Equals("Glad_You_Are_Here"))
        {
            LionSkeletonAnimation.state.ClearTracks();
            LionSkeletonAnimation.state.SetAnimation(0, "Idle", true);
        }
    }
}
