// Stand-in for DOTween's shortcut and settings extensions: the DO... methods on Transform, Image and
// Text that the scripts call, and SetDelay / SetEase / SetLoops / OnStart / OnUpdate / OnComplete /
// From / Append / Play.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    internal static class Tweens
    {
        /// <summary>A tween of one value from its current state to end; From() swaps the two.</summary>
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            Tweener tween = new Tweener(target, duration, () => start = get(), v => set(lerp(start, end, v)));
            tween.from = () =>
            {
                T current = get();
                start = end;
                end = current;
                set(start);
            };
            return tween;
        }

        internal static Tweener Move(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return To(t, get, set, end, duration, Vector3.LerpUnclamped);
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return To(target, get, set, end, duration, (a, b, v) => a + (b - a) * v);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored by this and every other shortcut here; in DOTween, true rounds
            // the tweened values to whole numbers.
            return Tweens.Move(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweens.Move(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Fast turns the short way to the given angles; LocalAxisAdd adds them to the current ones.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = Vector3.zero;
            Vector3 change = Vector3.zero;
            Tweener tween = new Tweener(target, duration, () =>
            {
                start = target.localEulerAngles;
                change = mode == RotateMode.LocalAxisAdd
                    ? endValue
                    : new Vector3(DeltaAngle(start.x, endValue.x), DeltaAngle(start.y, endValue.y), DeltaAngle(start.z, endValue.z));
            }, v => target.localEulerAngles = start + change * v);
            return tween;
        }

        private static float DeltaAngle(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Tweens.To(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, Quaternion.SlerpUnclamped);
        }

        /// <summary>Shakes the local position around where it started and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            Vector3 start = Vector3.zero;
            // vibrato, randomness and snapping are ignored, and the offset is a fresh random x and
            // y on each update. DOTween shapes the shake from vibrato and randomness.
            Tweener tween = new Tweener(target, duration, () => start = target.localPosition, v =>
            {
                float power = v >= 1 ? 0 : strength * (fadeOut ? 1 - v : 1);
                target.localPosition = start + new Vector3(UnityEngine.Random.Range(-power, power), UnityEngine.Random.Range(-power, power), 0);
            });
            tween.ease = Ease.Linear;
            return tween;
        }

        /// <summary>The game only kills with complete false: the tweens stop where they stand.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweens.To(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweens.Float(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return Tweens.Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>The tween goes from the given value to the current one, and jumps there at once.</summary>
        public static Tweener From(this Tweener t)
        {
            // from is set only by Tweens.To, so From on a DOLocalRotate tween throws in this stub.
            // DOTween also plays rotations from the given value.
            t.from();
            t.captured = true;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on their own; this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }
}
