// Stand-in of the DOTween tweening package (namespace DG.Tweening): float tweens and sequences advanced once per frame by the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here, whereas the DOTween package's Ease enum has many more, such as
    /// Linear and InQuad.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        InExpo,
        OutExpo
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        internal static readonly List<Tween> live = new List<Tween>();

        static DOTween()
        {
            // Tweens here are advanced from EngineLoop's BeforeUpdate and all dropped on its
            // reset, rather than by the runtime object that the DOTween package creates in the
            // scene.
            EngineLoop.BeforeUpdate += Advance;
            EngineLoop.OnReset += () => live.Clear();
        }

        /// <summary>A tween of a float from its current value (read when it starts) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // Only float tweens can be made here, whereas the package's DOTween.To also has
            // overloads for other value types, such as Vector3 and Color.
            var t = new Tweener(getter, setter, endValue, duration);
            live.Add(t);
            return t;
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            live.Add(s);
            return s;
        }

        private static void Advance()
        {
            foreach (var t in live.ToArray())
            {
                t.Advance(Time.deltaTime * t.timeScale);
                if (t.killed)
                {
                    live.Remove(t);
                }
            }
        }
    }

    /// <summary>A timed animation: plays from its creation (unless paused), loops, and ends with OnComplete.</summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal bool killed;
        internal bool nested;
        /// <summary>Last time shown by Goto (−1: never).</summary>
        internal float lastPos = -1f;
        private bool playing = true;
        private bool complete;
        private float elapsed;

        /// <summary>Length of one loop.</summary>
        internal abstract float Duration { get; }

        /// <summary>Shows the state at time t (0..Duration) of one loop, reached moving forward or backward.</summary>
        internal abstract void Goto(float t, bool forward);

        public void Play()
        {
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>Back to the start, paused.</summary>
        public void Rewind()
        {
            elapsed = 0f;
            complete = false;
            playing = false;
            Goto(0f, false);
        }

        internal void Advance(float dt)
        {
            if (playing && !complete && !killed && !nested)
            {
                SetElapsed(elapsed + dt);
            }
        }

        private void SetElapsed(float value)
        {
            float d = Duration;
            elapsed = value;
            if (loops >= 0 && elapsed >= d * loops)
            {
                elapsed = d * loops;
                complete = true;
            }
            // Time within the current loop; a Yoyo loop of odd index runs backward.
            int loop = d > 0f ? (int)Math.Floor(elapsed / d) : 0;
            float local = d > 0f ? elapsed - loop * d : 0f;
            if (complete && loop > 0)
            {
                loop--;
                local = d;
            }
            bool backward = loopType == LoopType.Yoyo && loop % 2 == 1;
            Goto(backward ? d - local : local, !backward);
            onUpdate?.Invoke();
            if (complete)
            {
                onComplete?.Invoke();
                // Here a finished tween is always killed, whereas the package keeps it when
                // autoKill is turned off, which this stub offers no way to do.
                killed = true;
            }
        }

        internal static float Evaluate(Ease ease, float x)
        {
            switch (ease)
            {
                case Ease.InExpo:
                    return x <= 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo:
                    return x >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * x);
                default:
                    return -x * (x - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly DOGetter<float> getter;
        private readonly DOSetter<float> setter;
        private readonly float endValue;
        private readonly float duration;
        private bool started;
        private float startValue;

        internal Tweener(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override void Goto(float t, bool forward)
        {
            if (!started)
            {
                if (t <= 0f && !forward)
                {
                    return;
                }
                started = true;
                startValue = getter();
            }
            bool reachesEnd = forward && lastPos < duration && t >= duration;
            lastPos = t;
            float x = duration > 0f ? Math.Min(1f, t / duration) : 1f;
            setter(startValue + (endValue - startValue) * Evaluate(ease, x));
            if (nested && reachesEnd)
            {
                onComplete?.Invoke();
            }
        }
    }

    /// <summary>Tweens played one after the other (each once, whatever its own loops).</summary>
    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.live.Remove(t);
            t.nested = true;
            items.Add(t);
            return this;
        }

        internal override float Duration
        {
            get
            {
                float d = 0f;
                foreach (var t in items)
                {
                    d += t.Duration;
                }
                return d;
            }
        }

        /// <summary>Only the items whose own time changes are shown: in order going forward, from the last going backward.</summary>
        internal override void Goto(float t, bool forward)
        {
            lastPos = t;
            var spans = new List<(Tween item, float start)>();
            float start = 0f;
            foreach (var item in items)
            {
                spans.Add((item, start));
                start += item.Duration;
            }
            if (!forward)
            {
                spans.Reverse();
            }
            foreach (var (item, s) in spans)
            {
                if (forward && t < s)
                {
                    break;
                }
                float local = Math.Max(0f, Math.Min(item.Duration, t - s));
                if (local != item.lastPos)
                {
                    item.Goto(local, forward);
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

        /// <summary>loops &lt; 0: forever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }
}
