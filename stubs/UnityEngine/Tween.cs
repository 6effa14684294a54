// Stands in for DOTween (DG.Tweening): the tweens the scripts create record their target, end value,
// duration, loops and play state; nothing is animated.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// RotateMode is accepted but ignored, as are snapping and the sort of end value: the shortcuts
    /// below only record what they were given.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal static readonly List<Tween> live = new List<Tween>();

        public Object Target { get; internal set; }
        public object EndValue { get; internal set; }
        public float Duration { get; internal set; }
        public int Loops { get; internal set; } = 1;
        public bool IsPlaying { get; internal set; } = true;
    }

    public abstract class Tweener : Tween { }

    sealed class RecordedTweener : Tweener { }

    public static class ShortcutExtensions
    {
        static Tweener Make(Object target, object end, float duration)
        {
            var t = new RecordedTweener { Target = target, EndValue = end, Duration = duration };
            Tween.live.Add(t);
            return t;
        }

        public static Tweener DOFade(this Image target, float endValue, float duration) { return Make(target, endValue, duration); }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Make(target, endValue, duration); }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Make(target, endValue, duration); }

        /// <summary>
        /// The complete flag is ignored: DOTween with true first sends each tween to its end value,
        /// while here the tweens are only removed from the list.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tween.live.RemoveAll(t => t.Target == (object)target);
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            int n = 0;
            foreach (Tween t in Tween.live)
                if (t.Target == (object)target) { t.IsPlaying = false; n++; }
            return n;
        }
    }

    public static class TweenExtensions
    {
        // A null tween is passed back untouched (DOTween logs it), as when OnEnable runs before Start.
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.IsPlaying = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.IsPlaying = false; return t; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.Loops = loops; return t; }
        /// <summary>
        /// The delay is ignored; DOTween would hold the tween back by that many seconds before it
        /// starts.
        /// </summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween { return t; }
    }
}
