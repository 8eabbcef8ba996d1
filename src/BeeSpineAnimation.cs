/*
 * Plays named Spine animations on track 0 of the SkeletonAnimation on the same object. Happy and
 * SayNo clear every track and play a clip once, and idle starts a looping Idle. Start subscribes a
 * handler to the state's Complete event so that finished one-shot clips can fall back to a looping
 * Idle, and OnDestroy unsubscribes it. The first instance to wake is stored in the static field so
 * other scripts can reach it.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

	public class BeeSpineAnimation : MonoBehaviour
	{
		public static BeeSpineAnimation instance;
		public SkeletonAnimation LionSkeletonAnimation;

		void Awake ()
		{
			if (instance == null) {
				instance = this;
				return;
			}
		}

		void Start ()
		{
			// This overwrites any inspector-assigned value, and Happy, idle and SayNo dereference
			// it, so they must not run before Start.
			LionSkeletonAnimation = this.transform.GetComponent<SkeletonAnimation> ();
			LionSkeletonAnimation.state.Complete += LionAnimationsCompleteCallbacks;
		}

		void OnDestroy ()
		{
			if (LionSkeletonAnimation != null && LionSkeletonAnimation.state != null) {
				LionSkeletonAnimation.state.Complete -= LionAnimationsCompleteCallbacks;
			}
			instance = null;
		}

		public void Happy ()
		{
			LionSkeletonAnimation.state.ClearTracks ();
			LionSkeletonAnimation.state.SetAnimation (0, "Happy", false);
		}

		public void idle ()
		{
			if (!LionSkeletonAnimation.state.ToString ().Equals ("Idle")) {
				LionSkeletonAnimation.state.ClearTracks ();
				LionSkeletonAnimation.state.SetAnimation (0, "Idle", true);
			}
		}

		public void SayNo ()
		{
			LionSkeletonAnimation.state.ClearTracks ();
			LionSkeletonAnimation.state.SetAnimation (0, "Saying_No", false);
		}

		//Reset Animation
		void LionAnimationsCompleteCallbacks (AnimationState state, int trackIndex, int loopCount)
		{
			if (state.ToString ().Equals ("Saying_No")) {
				LionSkeletonAnimation.state.ClearTracks ();
				LionSkeletonAnimation.state.SetAnimation (0, "Idle", true);
			} else if (state.ToString ().Equals ("Happy")) {
				LionSkeletonAnimation.state.ClearTracks ();
				LionSkeletonAnimation.state.SetAnimation (0, "Idle", true);
			}
		}
	}
