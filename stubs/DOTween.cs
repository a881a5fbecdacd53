// Stand-in for DOTween (DG.Tweening), which no registry serves: a small working replacement,
// written from its callers here, that moves a value to its end over a duration as the host
// advances time.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad }

    public class Tweener
    {
        internal Ease ease = Ease.OutQuad;
    }

    public static class DOTween
    {
        /// <summary>
        /// Starts from the getter's value on the first frame after the call.
        /// </summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tweener();
            float start = 0, elapsed = -1;
            Host.Run(deltaTime =>
            {
                if (elapsed < 0)
                {
                    start = getter();
                    elapsed = 0;
                }
                elapsed += deltaTime;
                float t = Math.Min(1f, elapsed / duration);
                if (tween.ease == Ease.OutQuad)
                {
                    t = t * (2 - t);
                }
                setter(start + (endValue - start) * t);
                return elapsed < duration;
            });
            return tween;
        }
    }

    public static class TweenExtensions
    {
        public static Tweener SetEase(this Tweener tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.x, x => target.position.x = x, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position.y, y => target.position.y = y, endValue, duration);
        }

        /// <summary>
        /// Swings sideways, vibrato times a second and at most strength away, fading back to where
        /// it started.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato)
        {
            float startX = target.position.x;
            return DOTween.To(() => 0f, t => target.position.x = startX + strength * (1 - t) * (float)Math.Sin(2 * Math.PI * vibrato * duration * t), 1f, duration)
                .SetEase(Ease.Linear);
        }
    }
}
