// Stand-in for DOTween (DG.Tweening): the shortcut, module and settings extension methods that the scripts call.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            // -1 loops forever; 0 counts as a single run.
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Insert(s.duration, t);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            s.Shift(interval);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        /// <summary>
        /// Unlike DOTween, which uses includeDelay to choose whether the restart waits out the
        /// delay and uses changeDelayTo (when not negative) to set a new delay, this stub ignores
        /// both arguments and calls the plain Restart.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f) => t.Restart();
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        static Vector3 Round(Vector3 v) => new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => new TweenerCore<Vector3>(target, () => target.position, x => target.position = x, endValue, duration,
                (a, b, p) => snapping ? Round(Lerp(a, b, p)) : Lerp(a, b, p));

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => new TweenerCore<Vector3>(target, () => target.localScale, x => target.localScale = x, endValue, duration, Lerp);

        /// <summary>Hops from the local position to endValue in numJumps arcs of height jumpPower.</summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // DOTween's DOLocalJump returns a Sequence, whose jumps run as separate tweens. This
            // stub returns a single Tweener that adds the height of each arc to a straight lerp. A
            // caller that keeps the result as a Sequence only works with DOTween.
            var t = new TweenerCore<Vector3>(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, (a, b, p) =>
            {
                float f = p * numJumps % 1f;
                var v = Lerp(a, b, p) + new Vector3(0f, 4f * jumpPower * f * (1f - f), 0f);
                return snapping ? Round(v) : v;
            });
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>Springs the scale out by punch and back, swinging past the start by elasticity, vibrato times a second.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            for (int k = 1; k < n; k++)
            {
                float decay = 1f - (k - 1f) / (n - 1f);
                points[k] = k % 2 == 1 ? punch * decay : punch * (-decay * elasticity);
            }
            return Path(target, () => target.localScale, x => target.localScale = x, points, duration, false);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => Path(target, () => target.localPosition, x => target.localPosition = x,
                ShakePoints(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut), duration, snapping);

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => Path(target, () => target.localScale, x => target.localScale = x,
                ShakePoints(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut), duration, false);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            var points = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            var t = new TweenerCore<Quaternion>(target, () => target.localRotation, x => target.localRotation = x, default, duration,
                (a, b, p) => a * Quaternion.Euler(OnPath(points, p)));
            t.ease = Ease.Linear;
            return t;
        }

        /// <summary>Offsets that swing round by 180 degrees give or take half the randomness at each step (the same every time), shrinking to nothing when fadeOut is set.</summary>
        static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            // DOTween picks shake directions at random, so each shake differs. Here the angle only
            // steps by the same amounts each time, so every shake with equal arguments follows the
            // same path.
            int n = Math.Max(2, (int)(vibrato * duration));
            var points = new Vector3[n + 1];
            float angle = 0f;
            for (int k = 1; k < n; k++)
            {
                angle += (180f + (k % 2 == 0 ? 0.5f : -0.5f) * randomness) * Mathf.Deg2Rad;
                float decay = fadeOut ? 1f - (float)k / n : 1f;
                points[k] = new Vector3(strength.x * Mathf.Cos(angle), strength.y * Mathf.Sin(angle), -strength.z * Mathf.Cos(angle)) * decay;
            }
            return points;
        }

        static Vector3 OnPath(Vector3[] points, float p)
        {
            float f = p * (points.Length - 1);
            int i = Math.Min((int)f, points.Length - 2);
            return Lerp(points[i], points[i + 1], f - i);
        }

        /// <summary>Moves through start + each offset in turn, in equal steps, ending back at the start.</summary>
        static Tweener Path(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] points, float duration, bool snapping)
        {
            var t = new TweenerCore<Vector3>(target, getter, setter, default, duration, (a, b, p) =>
            {
                var v = a + OnPath(points, p);
                return snapping ? Round(v) : v;
            });
            t.ease = Ease.Linear;
            return t;
        }

        public static int DOKill(this Component target, bool complete = false)
            => DOTween.ForTarget(target, t =>
            {
                if (complete)
                    t.Complete(true);
                t.Kill();
            });

        public static int DOComplete(this Component target, bool withCallbacks = false)
            => DOTween.ForTarget(target, t => t.Complete(withCallbacks));

        /// <summary>
        /// Unlike DOTween, this stub ignores includeDelay: every matching tween restarts through
        /// the argument-free Restart.
        /// </summary>
        public static int DORestart(this Component target, bool includeDelay = true)
            => DOTween.ForTarget(target, t => t.Restart());

        public static int DOPause(this Component target)
            => DOTween.ForTarget(target, t => t.Pause());
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
            => new TweenerCore<Color>(target, () => target.color, x => target.color = x, endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => new TweenerCore<float>(target, () => target.color.a, x =>
            {
                var c = target.color;
                c.a = x;
                target.color = c;
            }, endValue, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => new TweenerCore<float>(target, () => target.alpha, x => target.alpha = x, endValue, duration, (a, b, p) => a + (b - a) * p);
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => new TweenerCore<float>(target, () => target.color.a, x =>
            {
                var c = target.color;
                c.a = x;
                target.color = c;
            }, endValue, duration, (a, b, p) => a + (b - a) * p);
    }
}
