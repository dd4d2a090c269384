// Stand-in for DOTween (namespace DG.Tweening): transform tweens and sequences that play from the frame after
// they are made, on scaled time, with loops (restart), eases, ids and Kill; a tween whose target is destroyed
// stops. The runner is a frame system of the host.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub has only four of DOTween's eases; the real Ease enum has many more, so other ease
    /// names will not compile against it.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutBack
    }

    /// <summary>
    /// DOTween also has the WorldAxisAdd and LocalAxisAdd modes, which this stub lacks.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal object id;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal float duration;
        internal float elapsed;
        internal int createdFrame = Time.frameCount;
        internal bool nested;
        internal bool killed;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Moves the tween to a time from its start (loops included) and applies the values there.
        internal void Goto(float time)
        {
            elapsed = time;
            if (time >= FullDuration)
            {
                Apply(loops - 1, 1f);
                return;
            }
            int loop = duration > 0f ? (int)(time / duration) : 0;
            float local = duration > 0f ? (time - loop * duration) / duration : 1f;
            Apply(loop, Eased(local));
        }

        internal abstract void Apply(int loop, float position);

        internal abstract bool TargetDestroyed();

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A transform value (local position, rotation in euler angles or scale) tweened from where it is when
    // the tween starts.
    internal class TransformTweener : Tweener
    {
        readonly Transform target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Func<Vector3, Vector3, Vector3> change;
        readonly Vector3 endValue;
        readonly bool snapping;
        bool started;
        Vector3 startValue;
        Vector3 changeValue;

        internal TransformTweener(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool snapping, Func<Vector3, Vector3, Vector3> change)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.snapping = snapping;
            this.change = change;
        }

        internal override void Apply(int loop, float position)
        {
            if (!started)
            {
                started = true;
                startValue = getter();
                changeValue = change(startValue, endValue);
            }
            Vector3 v = startValue + changeValue * position;
            if (snapping)
            {
                v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
            }
            setter(v);
        }

        internal override bool TargetDestroyed()
        {
            return target == null;
        }
    }

    /// <summary>
    /// In this stub a sequence is built only with Append and AppendInterval; DOTween's Join,
    /// Insert, Prepend and callback methods are absent.
    /// </summary>
    public class Sequence : Tween
    {
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        int lastLoop;
        float lastTime = -1f;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        // Children whose span the playhead passed since the last call are moved; a new loop first finishes
        // the last one and then rewinds the children that have started (restart).
        internal override void Apply(int loop, float position)
        {
            float time = position * duration;
            if (loop != lastLoop)
            {
                Advance(duration);
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    if (items[i].Key <= lastTime)
                    {
                        items[i].Value.Goto(0f);
                    }
                }
                lastLoop = loop;
                lastTime = -1f;
            }
            Advance(time);
        }

        void Advance(float time)
        {
            foreach (KeyValuePair<float, Tween> item in items)
            {
                float start = item.Key;
                float end = start + item.Value.FullDuration;
                if (start <= time && end > lastTime)
                {
                    item.Value.Goto(Math.Min(time - start, item.Value.FullDuration));
                }
            }
            lastTime = time;
        }

        internal override bool TargetDestroyed()
        {
            foreach (KeyValuePair<float, Tween> item in items)
            {
                if (item.Value.TargetDestroyed())
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the playing tweens (not those inside sequences) with this id, completing them first if asked;
        // returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                // Only the id is compared here, while DOTween's Kill also matches a tween's
                // target. So Kill(transform) stops a shortcut tween in DOTween, but in this stub
                // only when SetId was given that transform.
                if (!t.killed && Equals(t.id, targetOrId))
                {
                    if (complete && t.loops >= 0)
                    {
                        t.Goto(t.FullDuration);
                    }
                    t.killed = true;
                    tweens.Remove(t);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!Host.FrameSystems.Contains(Update))
            {
                Host.FrameSystems.Add(Update);
            }
            tweens.Add(tween);
            return tween;
        }

        internal static void Nest(Tween tween)
        {
            tween.nested = true;
            tweens.Remove(tween);
            if (tween.loops < 0)
            {
                tween.loops = 1;
            }
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || t.createdFrame == Time.frameCount)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.killed = true;
                    tweens.Remove(t);
                    continue;
                }
                // Every tween here advances by scaled Time.deltaTime, and there is no counterpart
                // to DOTween's SetUpdate option for running on unscaled time.
                t.Goto(t.elapsed + Time.deltaTime);
                if (t.elapsed >= t.FullDuration)
                {
                    t.killed = true;
                    tweens.Remove(t);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.Nest(t);
            s.items.Add(new KeyValuePair<float, Tween>(s.duration, t));
            s.duration += t.FullDuration;
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        // -1 loops forever; each loop restarts from the start values.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.nested)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (!t.nested)
            {
                t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // FastBeyond360 turns by the whole difference of the euler angles; Fast takes the short way round.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new TransformTweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, false,
                (from, to) => mode == RotateMode.FastBeyond360 ? to - from
                    : new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z))));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TransformTweener(target, () => target.localScale, v => target.localScale = v, endValue, duration, false, (from, to) => to - from));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new TransformTweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping, (from, to) => to - from));
        }
    }
}
