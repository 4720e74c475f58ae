// Stand-in for DOTween (DG.Tweening): tweens, sequences and their manager, stepped each frame by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only three eases and treats any ease other than Linear and OutQuad as
    /// InOutQuad. DOTween's Ease enum has many more members, such as InBack and OutBounce.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutQuad }

    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub leaves out.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>Keeps the running tweens; its runner steps them by Time.deltaTime times timeScale each frame.</summary>
    public static class DOTween
    {
        public static float timeScale = 1f;
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                // DOTween's safe mode catches errors thrown by a tween whose target was destroyed.
                // This stub instead checks TargetGone before each step, which only notices
                // destroyed UnityEngine.Object targets.
                if (!t.active || !t.playing || t.complete)
                    continue;
                // Safe mode: a tween whose target was destroyed stops quietly.
                if (t.TargetGone())
                    t.Kill();
                else
                    t.Goto(t.position + dt);
            }
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => new TweenerCore<float>(null, () => getter(), x => setter(x), endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Sequence Sequence() => new Sequence();

        public static int KillAll()
        {
            int n = tweens.Count;
            foreach (var t in tweens.ToArray())
                t.Kill();
            return n;
        }

        /// <summary>Kills every tween; there are no pools or plugins here to reset.</summary>
        public static void Clear() => KillAll();

        /// <summary>No tween is ever pooled here, so there is no cache to empty.</summary>
        public static void ClearCachedTweens() { }
    }

    /// <summary>The hidden runner's component.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        /// <summary>
        /// This stub steps tweens only in Update, using scaled time. DOTween also runs tweens set
        /// to late, fixed or manual updates, and can use unscaled time.
        /// </summary>
        void Update() => DOTween.Step(Time.deltaTime * DOTween.timeScale);
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true;
        internal TweenCallback onComplete;
        internal bool active = true, playing = true, complete;
        internal float position;
        internal Sequence owner;

        protected Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Moves to the given time (clamped to the end), applies the value and fires OnComplete on reaching the end.</summary>
        internal void Goto(float time, bool withCallbacks = true)
        {
            float total = FullDuration;
            position = Math.Min(time, total);
            Apply(Progress());
            if (position >= total && !complete)
            {
                complete = true;
                playing = false;
                if (withCallbacks)
                    onComplete?.Invoke();
                if (autoKill && owner == null)
                    Kill();
            }
            else if (position < total)
                complete = false;
        }

        float Progress()
        {
            if (duration <= 0)
                return Evaluate(1f);
            int loop = (int)(position / duration);
            float local = position - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            float p = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                p = 1f - p;
            return Evaluate(p);
        }

        float Evaluate(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.OutQuad: return -p * (p - 2f);
                default: return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
            }
        }

        internal abstract void Apply(float p);

        internal virtual bool TargetGone() => target is UnityEngine.Object o && o == null;

        internal void Kill()
        {
            active = false;
            DOTween.tweens.Remove(this);
        }

        internal void Restart()
        {
            if (!active || owner != null)
                return;
            Goto(0f);
            playing = true;
        }

        internal void Complete(bool withCallbacks)
        {
            if (!active || owner != null || loops < 0)
                return;
            Goto(FullDuration, withCallbacks);
        }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(object target, float duration) : base(target, duration) { }

        /// <summary>Sets a new end value and rewinds; snapStartValue takes the current value as the new start.</summary>
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false);
    }

    /// <summary>A tweener of one value read and written through a getter and setter; the start is read when it first runs.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> evaluate;
        T startValue, endValue;
        bool started;

        internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> evaluate)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.evaluate = evaluate;
        }

        internal override void Apply(float p)
        {
            if (!started)
            {
                startValue = getter();
                started = true;
            }
            setter(evaluate(startValue, endValue, p));
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue = false)
        {
            endValue = (T)newEndValue;
            if (snapStartValue)
            {
                startValue = getter();
                started = true;
            }
            if (active)
                Goto(0f);
            return this;
        }
    }

    /// <summary>Tweens placed one after another on a time line; they run only as part of it.</summary>
    public sealed class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence() : base(null, 0f)
        {
            ease = Ease.Linear;
        }

        internal void Insert(float start, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.owner = this;
            items.Add((start, t));
            duration = Math.Max(duration, start + t.FullDuration);
        }

        internal void Shift(float interval)
        {
            for (int i = 0; i < items.Count; i++)
                items[i] = (items[i].start + interval, items[i].tween);
            duration += interval;
        }

        internal override void Apply(float p)
        {
            float time = p * duration;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (time < items[i].start && items[i].tween.position > 0f)
                    items[i].tween.Goto(0f);
            }
            foreach (var (start, tween) in items)
            {
                if (time >= start)
                    tween.Goto(time - start);
            }
        }

        internal override bool TargetGone() => items.Exists(i => i.tween.TargetGone());
    }
}
