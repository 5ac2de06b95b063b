// Replacement for DOTween (DG.Tweening): the tweens the game calls, advanced by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Func<Action<float>> setup;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Stepped += Step;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> setup)
        {
            var tween = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(tween);
            return tween;
        }

        internal static int Kill(object target)
        {
            return tweens.RemoveAll(t => t.target == target);
        }

        static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                if (tween.delay > 0)
                {
                    tween.delay -= deltaTime;
                    continue;
                }
                if (tween.apply == null)
                    tween.apply = tween.setup();
                tween.elapsed += deltaTime;
                float t = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.apply(t);
                if (t >= 1 && tweens.Remove(tween) && tween.onComplete != null)
                    tween.onComplete();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Vector3 from = target.position;
                return t => target.position = Vector3.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, duration, () =>
            {
                Color from = target.color, end = from;
                end.a = endValue;
                return t => target.color = Color.Lerp(from, end, t);
            });
        }

        /// <summary>
        /// complete is ignored here and the tweens are only removed, whereas DOTween with complete
        /// set to true first sets them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target);
        }
    }
}
