// Stand-in for DOTween (DG.Tweening). Tweens advance in the frame loop by Time.deltaTime and really
// move, scale, rotate, colour, fade and fill their targets with the named eases; SetDelay, SetLoops
// (Restart, Yoyo, -1 endless), OnStart / OnUpdate / OnComplete, From, Sequence with Append, Play,
// DOTween.Kill(target) and DOKill are supported; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutSine,
        InQuad,
        OutQuad,
        InQuart,
        OutQuart,
        InBack,
        OutBack,
        InOutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd,
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;
        internal bool killed;
        private bool started;
        private float waited;

        /// <summary>Advances by dt; returns the time left over once the tween has completed, or -1.</summary>
        internal float Advance(float dt)
        {
            if (killed)
            {
                return dt;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return dt;
            }
            if (!started)
            {
                waited += dt;
                if (waited < delay)
                {
                    return -1;
                }
                dt = waited - delay;
                started = true;
                Begin();
                onStart?.Invoke();
            }
            float left = Run(dt);
            onUpdate?.Invoke();
            if (left >= 0)
            {
                killed = true;
                onComplete?.Invoke();
            }
            return left;
        }

        /// <summary>Captures the start state when the tween starts, after its delay.</summary>
        internal abstract void Begin();

        internal abstract float Run(float dt);
    }

    public class Tweener : Tween
    {
        private readonly float duration;
        private readonly Action<float> apply;
        private readonly Action capture;
        private float position;
        private int loopsDone;
        internal Action from;

        internal Tweener(object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal bool captured;

        internal override void Begin()
        {
            if (!captured)
            {
                capture();
                captured = true;
            }
        }

        internal override float Run(float dt)
        {
            position += dt;
            while (duration > 0 && position >= duration)
            {
                if (loops >= 0 && loopsDone + 1 >= loops)
                {
                    break;
                }
                position -= duration;
                loopsDone++;
            }
            bool done = loops >= 0 && loopsDone + 1 >= loops && position >= duration;
            float t = duration <= 0 ? 1 : Mathf.Min(position / duration, 1);
            if (loopType == LoopType.Yoyo && loopsDone % 2 == 1)
            {
                t = 1 - t;
            }
            apply(Eases.Evaluate(ease, t));
            return done ? position - duration : -1;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> steps = new List<Tween>();
        private int current;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        internal void Add(Tween tween)
        {
            DOTween.Remove(tween);
            steps.Add(tween);
        }

        internal override void Begin()
        {
        }

        /// <summary>
        /// The Sequence's own loops, ease and loop type are never read in this stub, unlike
        /// DOTween, which loops and eases a whole sequence.
        /// </summary>
        internal override float Run(float dt)
        {
            while (current < steps.Count)
            {
                float left = steps[current].Advance(dt);
                if (left < 0)
                {
                    return -1;
                }
                dt = left;
                current++;
            }
            return dt;
        }
    }

    internal static class Eases
    {
        private const float C1 = 1.70158f;
        private const float C2 = C1 * 1.525f;
        private const float C3 = C1 + 1;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1 - Pow(1 - t, 4);
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1 + C3 * Pow(t - 1, 3) + C1 * Pow(t - 1, 2);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? Pow(2 * t, 2) * ((C2 + 1) * 2 * t - C2) / 2
                        : (Pow(2 * t - 2, 2) * ((C2 + 1) * (t * 2 - 2) + C2) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        private static float Pow(float x, int n)
        {
            return (float)Math.Pow(x, n);
        }
    }

    /// <summary>Runs the tweens each frame, like DOTween's own hidden component.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> active = new List<Tween>();
        private static DOTweenComponent runner;

        internal static void Add(Tween tween)
        {
            if (runner == null)
            {
                // A new world: the tweens of the last one go with its runner.
                active.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            active.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            active.Remove(tween);
        }

        internal static void Update(float dt)
        {
            foreach (Tween tween in new List<Tween>(active))
            {
                if (tween.Advance(dt) >= 0 || tween.killed)
                {
                    active.Remove(tween);
                }
            }
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the running tweens of the target where they stand.</summary>
        public static int Kill(object targetOrId)
        {
            int count = 0;
            foreach (Tween tween in new List<Tween>(active))
            {
                if (!tween.killed && Equals(tween.target, targetOrId))
                {
                    tween.killed = true;
                    active.Remove(tween);
                    count++;
                }
            }
            return count;
        }
    }
}
