// Stand-in for DOTween (DG.Tweening): the tweens the scripts start (DOScale, DOColor, SetLoops with
// Yoyo, OnComplete), advanced with game time by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Yoyo }

    public class Tween
    {
        internal static List<Tween> all = new List<Tween>();
        readonly Action<float> apply;
        readonly float duration;
        float elapsed;
        int loops = 1;
        Action onComplete;

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            all.Add(this);
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in all.ToArray()) tween.Step(deltaTime);
        }

        void Step(float deltaTime)
        {
            elapsed += deltaTime;
            int loop = Math.Min((int)(elapsed / duration), loops - 1);
            float progress = Math.Min(elapsed / duration - loop, 1);
            // Loops are yoyo, the only kind the scripts ask for: one of odd index runs backwards.
            apply(loop % 2 == 1 ? 1 - progress : progress);
            if (elapsed < duration * loops) return;
            all.Remove(this);
            onComplete?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return new Tween(duration, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            var from = target.color;
            return new Tween(duration, p => target.color = Color.Lerp(from, endValue, p));
        }
    }
}
