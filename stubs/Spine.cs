// Stand-in for the Spine runtime (Spine, Spine.Unity). There is no skeleton data: every animation
// lasts one fixed time, and Complete is raised when it ends (each loop of a looping one too).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Animation { get; internal set; }
        public bool Loop { get; internal set; }
        internal float time;
        internal int loopCount;
        internal bool completed;
    }

    public class AnimationState
    {
        public const float AnimationDuration = 1f;
        public delegate void TrackEntryEventDelegate(AnimationState state, int trackIndex, int loopCount);
        public event TrackEntryEventDelegate Complete;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var e = new TrackEntry { Animation = animationName, Loop = loop };
            tracks[trackIndex] = e;
            return e;
        }

        public void ClearTracks() { tracks.Clear(); }

        // The names of the animations playing, as Spine prints them.
        public override string ToString()
        {
            return tracks.Count == 0 ? "<none>" : string.Join(", ", tracks.Values.Select(t => t.Animation));
        }

        public void Update(float delta)
        {
            foreach (var pair in tracks.ToList())
            {
                var e = pair.Value;
                if (e.completed) continue;
                e.time += delta;
                if (e.time < AnimationDuration) continue;
                e.loopCount++;
                if (e.Loop) e.time -= AnimationDuration; else e.completed = true;
                Complete?.Invoke(this, pair.Key, e.loopCount);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        readonly Spine.AnimationState animationState = new Spine.AnimationState();
        public Spine.AnimationState state { get { return animationState; } }
        public string AnimationName { get { return animationState.ToString(); } }

        void Update() { animationState.Update(Time.deltaTime); }
    }
}
