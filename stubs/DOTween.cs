// Stand-in for DOTween (DG.Tweening): a small working replacement for the calls the scripts make.
// Values really move on the engine stand-in's clock, and OnComplete fires at the end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, started, killed, inSequence;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal abstract float OneLoop { get; }
        internal abstract void Begin();
        internal abstract void Apply(float t);

        // Places the tween at time t of its run (delay excluded); true once it has ended.
        internal bool Goto(float t)
        {
            if (!started) { started = true; Begin(); }
            float d = OneLoop;
            if (d <= 0) { Apply(1); return true; }
            int loop = (int)(t / d);
            bool ended = loops >= 0 && loop >= loops;
            if (ended) loop = loops - 1;
            float local = ended ? d : t - loop * d;
            float p = local / d;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Apply(Eased(p));
            return ended;
        }

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                default: return 1 - (1 - p) * (1 - p);
            }
        }

        internal void Tick(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && !o) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (Goto(elapsed - delay)) Complete();
        }

        internal void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 endValue;
        readonly float duration;
        Vector3 from, to;

        internal Tweener(Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            this.get = get; this.set = set; this.endValue = endValue; this.duration = duration;
        }
        internal override float OneLoop { get { return duration; } }
        internal override void Begin() { from = get(); to = relative ? from + endValue : endValue; }
        internal override void Apply(float t) { set(Vector3.LerpUnclamped(from, to, t)); }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; }
        internal override float OneLoop { get { return items.Count == 0 ? 0 : items.Max(i => i.at + i.tween.delay + i.tween.OneLoop * Math.Max(1, i.tween.loops)); } }
        internal override void Begin() { }
        internal override void Apply(float t)
        {
            float now = t * OneLoop;
            foreach (var (at, tw) in items.OrderBy(i => i.at))
                if (now >= at + tw.delay) tw.Goto(Math.Min(now - at - tw.delay, tw.OneLoop * Math.Max(1, tw.loops)));
                else if (tw.started) tw.Goto(0);
        }

        internal Sequence Add(float at, Tween t, bool join)
        {
            DOTween.active.Remove(t);
            t.inSequence = true;
            if (join) at = lastStart;
            lastStart = at;
            items.Add((at, t));
            return this;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTween() { Engine.OnTweenUpdate += Update; }

        /// <summary>
        /// Does nothing in this stub, while DOTween's Init sets up its engine and applies the
        /// recycling, safe mode and logging choices given.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        static void Update()
        {
            foreach (var t in active.ToList()) t.Tick(Time.deltaTime);
            active.RemoveAll(t => t.killed);
        }

        internal static Tweener Add(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var t = new Tweener(get, set, end, duration) { target = target };
            active.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(null, () => getter(), v => setter(v), endValue, duration);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (var t in active.Where(t => t.target == target && !t.killed).ToList())
            {
                if (complete) { t.Goto(t.OneLoop * Math.Max(1, t.loops)); t.Complete(); }
                else t.killed = true;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) { return DOTween.Add(t, () => t.position, v => t.position = v, endValue, duration); }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, () => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);
        }
        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, () => new Vector3(0, t.position.y, 0), v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue, 0), duration);
        }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, () => new Vector3(t.localPosition.x, 0, 0), v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(endValue, 0, 0), duration);
        }
        /// <summary>
        /// The mode is ignored here and the Euler angles are lerped axis by axis, so going from 0
        /// to 270 passes through values such as 135. DOTween's default Fast mode takes the shortest
        /// way instead, turning back by 90 degrees.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
        }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return DOTween.Add(t, () => new Vector3(0, t.localScale.y, 0), v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), new Vector3(0, endValue, 0), duration);
        }
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.Add(g, () => new Vector3(g.color.a, 0, 0), v => g.color = new Color(g.color.r, g.color.g, g.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }
        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
        {
            return DOTween.Add(i, () => new Vector3(i.fillAmount, 0, 0), v => i.fillAmount = v.x, new Vector3(endValue, 0, 0), duration);
        }
        /// <summary>
        /// Always returns 0 here, while DOTween returns the number of tweens it killed.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) { DOTween.Kill(target, complete); return 0; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.OneLoop, t, false); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Add(0, t, true); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t, false); }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true) { return t.OneLoop * (includeLoops && t.loops > 1 ? t.loops : 1); }
    }
}
