// Stand-in for the DOTween tween library (DG.Tweening): the DO... shortcuts the scripts call. A tween
// takes its start value when its delay has passed, moves the value eased over its duration on the
// player loop, ends exactly on the target and then runs OnComplete once. Shake and punch move
// about and end where they started.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack,
        InBack
    }

    public class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal object id;
        internal object target;
        internal Action onComplete;
        internal bool active = true;
        internal Func<Action<float>> begin;
        private Action<float> apply;

        /// <summary>Returns false once the tween has ended.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return true;
            }
            apply = apply ?? begin();
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(t >= 1 ? 1 : Eased(t));
            if (t < 1)
            {
                return true;
            }
            active = false;
            onComplete?.Invoke();
            return false;
        }

        private float Eased(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                default:
                    return -t * (t - 2);
            }
        }
    }

    /// <summary>The yield that waits for a tween to complete or be killed.</summary>
    internal sealed class TweenCompletion : YieldInstruction
    {
        private readonly Tween tween;

        internal TweenCompletion(Tween tween)
        {
            this.tween = tween;
        }

        internal override bool KeepWaiting
        {
            get { return tween.active; }
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> running = new List<Tween>();

        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return Play(null, duration, () =>
            {
                int from = getter();
                return t => setter((int)Math.Round(from + (endValue - from) * (double)t));
            });
        }

        /// <summary>Stops the tweens with that id where they are, without OnComplete.</summary>
        public static void Kill(object id)
        {
            // Only the id is matched in this stub, whereas DOTween's Kill also kills tweens whose
            // target equals the argument.
            Kill(t => Equals(t.id, id), false);
        }

        /// <summary>Stops the matching tweens; with complete, each first ends on its target and runs OnComplete.</summary>
        internal static void Kill(Predicate<Tween> match, bool complete)
        {
            foreach (Tween t in running.FindAll(match))
            {
                if (complete && t.active)
                {
                    t.Advance(t.delay + t.duration);
                }
                t.active = false;
                running.Remove(t);
            }
        }

        internal static Tween Play(object target, float duration, Func<Action<float>> begin)
        {
            Tween t = new Tween { target = target, duration = duration, begin = begin };
            running.Add(t);
            return t;
        }

        internal static Tween Lerp(object target, float duration, Func<float> getter, Action<float> setter, float end)
        {
            return Play(target, duration, () =>
            {
                float from = getter();
                return t => setter(t == 1 ? end : from + (end - from) * t);
            });
        }

        internal static Tween Lerp(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 end)
        {
            return Play(target, duration, () =>
            {
                Vector3 from = getter();
                return t => setter(t == 1 ? end : from + (end - from) * t);
            });
        }

        /// <summary>Moves about a start value, dying down, and ends on it.</summary>
        internal static Tween Wobble(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Func<float, Vector3> offset)
        {
            return Play(target, duration, () =>
            {
                Vector3 from = getter();
                return t => setter(t == 1 ? from : from + offset(t) * (1 - t));
            });
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.active && !t.Advance(dt))
                {
                    running.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenCompletion(t);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Stops the tweens that move the target; with complete, each ends first.</summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(t => t.target == target, complete);
        }

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue);
        }

        public static Tween DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            // vibrato, randomness and snapping are ignored in this stub, unlike DOTween, which
            // uses them to shape the shake; here each frame takes a fresh random offset within
            // strength on x and y.
            return DOTween.Wobble(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v,
                t => new Vector3(UnityEngine.Random.Range(-strength, strength), UnityEngine.Random.Range(-strength, strength)));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // elasticity is ignored in this stub, unlike DOTween, where it sets how far the scale
            // swings back past its start.
            return DOTween.Wobble(target, duration, () => target.localScale, v => target.localScale = v,
                t => punch * (float)Math.Sin(t * Math.PI * Math.Max(1, vibrato)));
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // This stub tweens localRotation, unlike DOTween's DORotate, which tweens the world
            // rotation.
            return DOTween.Lerp(target, duration, () => target.localRotation.eulerAngles, v => target.localRotation = Quaternion.Euler(v.x, v.y, v.z), endValue);
        }

        /// <summary>Image and TextMeshProUGUI fade their colour's alpha.</summary>
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tween DOFade(this tk2dBaseSprite target, float endValue, float duration)
        {
            return DOTween.Lerp(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }
    }
}
