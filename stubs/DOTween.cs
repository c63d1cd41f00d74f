// Stand-in for DOTween (DG.Tweening), which no registry serves: a small working replacement with
// the calls the scripts make. Tweens run frame by frame over their time, from the value that their
// target has when the delay ends; a tween whose target was destroyed dies quietly.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack,
        InBack,
        InCubic,
        InQuart
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal Action onComplete, onUpdate;
        internal bool killed;

        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public Tween OnUpdate(Action action) { onUpdate = action; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetEase(Ease value) { ease = value; return this; }
        /// <summary>
        /// A count of -1 means endless loops in DOTween. Here it makes the total time negative, so
        /// the tween jumps to its end value and completes at its first step after the delay.
        /// </summary>
        public Tween SetLoops(int count, LoopType type) { loops = count; loopType = type; return this; }
        /// <summary>
        /// The argument is ignored here. In DOTween, SetUpdate(true) makes the tween ignore
        /// Time.timeScale.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate) { return this; }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Run(null, duration, () =>
            {
                int from = getter();
                return k => setter((int)Math.Round(from + (endValue - from) * k));
            });
        }

        internal static Tween Run(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tween { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target is UnityEngine.Object o && !o)
                    t.killed = true;
                if (t.killed)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                float time = t.elapsed - t.delay, total = t.duration * t.loops;
                if (time < 0)
                    continue;
                if (time >= total)
                {
                    t.killed = true;
                    tweens.Remove(t);
                }
                Engine.Guard(() =>
                {
                    t.apply = t.apply ?? t.begin();
                    int loop = t.duration > 0 ? Math.Min((int)(time / t.duration), t.loops - 1) : 0;
                    float k = t.duration > 0 ? Math.Min(1, (time - loop * t.duration) / t.duration) : 1;
                    t.apply(Evaluate(t.ease, t.loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - k : k));
                    t.onUpdate?.Invoke();
                    if (t.killed)
                        t.onComplete?.Invoke();
                });
            }
        }

        static float Evaluate(Ease ease, float k)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.OutBack: k -= 1; return k * k * ((s + 1) * k + s) + 1;
                case Ease.InBack: return k * k * ((s + 1) * k - s);
                case Ease.InCubic: return k * k * k;
                case Ease.InQuart: return k * k * k * k;
                default: return -k * (k - 2);
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }

        static Color Lerp(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }

        public static Tween DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Run(t, duration, () => { Vector3 from = t.localScale; return k => t.localScale = Lerp(from, endValue, k); });
        }

        public static Tween DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(Vector3.one * endValue, duration);
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Run(t, duration, () => { Vector3 from = t.localPosition; return k => t.localPosition = Lerp(from, endValue, k); });
        }

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Run(t, duration, () => { Vector3 from = t.position; return k => t.position = Lerp(from, endValue, k); });
        }

        public static Tween DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.Run(g, duration, () => { float from = g.alpha; return k => g.alpha = from + (endValue - from) * k; });
        }

        public static Tween DOFade(this Graphic g, float endValue, float duration)
        {
            // The end colour is taken when DOFade is called, so this tween also drives red, green
            // and blue back to their values at that moment. DOTween's DOFade changes only alpha.
            Color end = g.color;
            end.a = endValue;
            return g.DOColor(end, duration);
        }

        public static Tween DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.Run(g, duration, () => { Color from = g.color; return k => g.color = Lerp(from, endValue, k); });
        }

        public static void DOKill(this Component target)
        {
            DOTween.tweens.ForEach(t => t.killed |= t.target == (object)target);
        }
    }
}
