// Stand-in for DOTween (DG.Tweening) and iTween: tweens that move values frame by frame with engine time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { OutQuad, OutBack, InBack }
    public enum RotateMode { FastBeyond360 }

    public class Tweener
    {
        internal Object target;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Ease ease;
        internal object id;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener SetId(object tweenId) { id = tweenId; return this; }
        public Tweener SetEase(Ease e) { ease = e; return this; }

        internal float Eased(float k)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.OutBack: k -= 1; return 1 + (s + 1) * k * k * k + s * k * k;
                case Ease.InBack: return (s + 1) * k * k * k - s * k * k;
                default: return 1 - (1 - k) * (1 - k);
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();

        public static int Kill(object id) => tweens.RemoveAll(t => Equals(t.id, id));

        internal static Tweener Add(Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        /// <summary>Moves every tween on by dt; a finished one calls OnComplete, one whose target is destroyed dies quietly.</summary>
        internal static void Update(float dt)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (!tweens.Contains(t)) continue;
                if (!t.target) { tweens.Remove(t); continue; }
                t.elapsed += dt;
                if (t.elapsed < 0) continue;
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                Engine.Guard(() => t.apply(t.Eased(k)));
                if (k < 1) continue;
                tweens.Remove(t);
                if (t.onComplete != null) Engine.Guard(() => t.onComplete());
            }
        }

        internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.x;
            return DOTween.Add(target, duration, k => { Vector3 p = target.position; p.x = DOTween.Lerp(from, endValue, k); target.position = p; });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = target.position.y;
            return DOTween.Add(target, duration, k => { Vector3 p = target.position; p.y = DOTween.Lerp(from, endValue, k); target.position = p; });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Add(target, duration, k => target.localScale = new Vector3(DOTween.Lerp(from.x, endValue, k), DOTween.Lerp(from.y, endValue, k), DOTween.Lerp(from.z, endValue, k)));
        }

        /// <summary>FastBeyond360: turns the whole way to endValue, past a full turn where it is more.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            float from = target.eulerAngles.z, to = endValue.z;
            return DOTween.Add(target, duration, k => target.eulerAngles = new Vector3(0, 0, DOTween.Lerp(from, to, k)));
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.Add(target, duration, k => { Color c = target.color; c.a = DOTween.Lerp(from, endValue, k); target.color = c; });
        }
    }
}

public class iTween
{
    public enum EaseType { spring }

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Puts the object at "position" and moves it back to where it was over "time", after "delay".</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Vector3 end = t.position, from = (Vector3)args["position"];
        t.position = from;
        float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
        DG.Tweening.Tweener tween = DG.Tweening.DOTween.Add(t, time, k => t.position = from + (end - from) * k);
        tween.elapsed = -(args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0);
    }
}
