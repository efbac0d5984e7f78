// Stand-in for DOTween (DG.Tweening, the asset-store tween engine): tweens that advance with the
// engine's frames, move their transform, and fire OnWaypointChange and OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<T>(T value);

    public enum Ease { Linear, OutCubic, InCubic, OutQuad }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, started, killed;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;

        internal Tween() { DOTween.running.Add(this); }

        internal abstract void Begin();
        internal abstract void Apply(float t);

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                default: return 1 - (1 - t) * (1 - t);
            }
        }

        internal void Advance(float dt)
        {
            if (!playing || killed) return;
            if (!ReferenceEquals(target, null) && !target) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; Begin(); }
            float t = duration > 0 ? (elapsed - delay) / duration : 1;
            if (t < 1) { Apply(Eased(t)); return; }
            Apply(1);
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                elapsed = delay;
                return;
            }
            killed = true;
            if (onComplete != null) onComplete();
        }

        internal void Rewind()
        {
            if (started) Apply(0);
            elapsed = 0;
            loopsDone = 0;
        }
    }

    public class Tweener : Tween { internal Tweener() { } internal override void Begin() { } internal override void Apply(float t) { } }

    class ValueTweener<T> : Tweener
    {
        Func<T> get;
        Action<T> set;
        Func<T, T, float, T> lerp;
        T from, to;
        public ValueTweener(Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp) { this.get = get; this.set = set; this.to = to; this.lerp = lerp; }
        internal override void Begin() { from = get(); }
        internal override void Apply(float t) { set(lerp(from, to, t)); }
    }

    class PathTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3[] points;
        readonly bool curve;
        internal Vector3? lookForward;
        internal TweenCallback<int> onWaypoint;
        Vector3[] sampled;
        int[] waypointAt;
        float[] lengthAt;
        int lastWaypoint = -1;

        public PathTweener(Transform tr, Vector3[] path, bool curve)
        {
            this.tr = tr;
            points = path;
            this.curve = curve;
            target = tr;
        }

        internal override void Begin()
        {
            List<Vector3> way = new List<Vector3> { tr.position };
            way.AddRange(points);
            List<Vector3> s = new List<Vector3>();
            List<int> wp = new List<int>();
            for (int i = 0; i < way.Count - 1; i++)
            {
                wp.Add(s.Count);
                int steps = curve ? 10 : 1;
                for (int k = 0; k < steps; k++)
                {
                    float u = k / (float)steps;
                    s.Add(curve ? CatmullRom(way[Math.Max(i - 1, 0)], way[i], way[i + 1], way[Math.Min(i + 2, way.Count - 1)], u) : Vector3.Lerp(way[i], way[i + 1], u));
                }
            }
            wp.Add(s.Count);
            s.Add(way[way.Count - 1]);
            sampled = s.ToArray();
            waypointAt = wp.ToArray();
            lengthAt = new float[sampled.Length];
            for (int i = 1; i < sampled.Length; i++) lengthAt[i] = lengthAt[i - 1] + Vector3.Distance(sampled[i - 1], sampled[i]);
            lastWaypoint = -1;
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }

        internal override void Apply(float t)
        {
            float total = lengthAt[lengthAt.Length - 1], want = total * t;
            int i = 1;
            while (i < sampled.Length - 1 && lengthAt[i] < want) i++;
            float seg = lengthAt[i] - lengthAt[i - 1];
            float u = seg > 0 ? (want - lengthAt[i - 1]) / seg : 1;
            Vector3 pos = Vector3.Lerp(sampled[i - 1], sampled[i], Mathf.Clamp(u, 0, 1));
            Vector3 dir = sampled[i] - sampled[i - 1];
            tr.position = pos;
            if (lookForward.HasValue && dir.sqrMagnitude > 1e-8f)
                tr.rotation = Quaternion.LookRotation(dir, Vector3.up) * Quaternion.Inverse(Quaternion.LookRotation(lookForward.Value, Vector3.up));
            // Waypoint 0 is the start; each one is reported once, as it is passed.
            for (int w = lastWaypoint + 1; w < waypointAt.Length; w++)
            {
                if (t < 1 && i - 1 < waypointAt[w]) break;
                lastWaypoint = w;
                if (onWaypoint != null) onWaypoint(w);
            }
        }
    }

    class ShakeTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3 strength;
        Vector3 origin;
        public ShakeTweener(Transform tr, Vector3 strength) { this.tr = tr; this.strength = strength; target = tr; }
        internal override void Begin() { origin = tr.position; }
        internal override void Apply(float t)
        {
            float k = 1 - t;
            tr.position = origin + new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x * k, UnityEngine.Random.Range(-1f, 1f) * strength.y * k, UnityEngine.Random.Range(-1f, 1f) * strength.z * k);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            UnityEngine.Engine.Tick += () =>
            {
                foreach (Tween t in running.ToArray()) t.Advance(Time.deltaTime);
                running.RemoveAll(t => t.killed);
            };
            UnityEngine.Engine.Cleared += () => running.Clear();
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, (a, b, t) => a + (b - a) * t) { duration = duration };
        }
        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(getter, setter, endValue, (a, b, t) => (int)Math.Round(a + (b - a) * t)) { duration = duration };
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            return new Tweener { delay = delay, ease = Ease.Linear, onComplete = callback };
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make<T>(Transform t, Func<T> get, Action<T> set, T to, Func<T, T, float, T> lerp, float duration)
        {
            return new ValueTweener<T>(get, set, to, lerp) { duration = duration, target = t };
        }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.Lerp(a, b, t); }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.position, v => t.position = v, endValue, Lerp, duration);
        }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return Make(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), endValue, (a, b, k) => a + (b - a) * k, duration);
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Make(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, (a, b, k) => a + (b - a) * k, duration);
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Make(t, () => t.localScale, v => t.localScale = v, endValue, Lerp, duration);
        }
        // LocalAxisAdd turns by the given angles around the local axes, on top of the start.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = t.localRotation;
            return Make(t, () => 0f, k => t.localRotation = start * Quaternion.Euler(endValue * k), 1f, (a, b, k) => k, duration);
        }
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // Here pathMode and resolution are ignored: a CatmullRom path always gets 10 samples
            // per segment and a linear one gets 1. DOTween instead subdivides a curved path by the
            // resolution given.
            return new PathTweener(t, path, pathType == PathType.CatmullRom) { duration = duration };
        }
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            // Here vibrato, randomness and snapping are ignored: each frame takes a fresh random
            // offset within strength, which shrinks linearly to none at the end. DOTween uses
            // vibrato for the number of shakes, randomness for how far the directions vary, and
            // snapping to round to whole values.
            return new ShakeTweener(t, strength) { duration = duration, ease = Ease.Linear };
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Tweener SetLookAt(this Tweener t, float lookAhead, Vector3? forwardDirection)
        {
            // lookAhead is ignored here: the transform faces along the sampled segment it is on.
            // DOTween instead looks at a point that fraction further along the path.
            PathTweener p = t as PathTweener;
            if (p != null) p.lookForward = forwardDirection ?? Vector3.forward;
            return t;
        }
        public static Tweener OnWaypointChange(this Tweener t, TweenCallback<int> action)
        {
            PathTweener p = t as PathTweener;
            if (p != null) p.onWaypoint = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Pause(this Tween t) { t.playing = false; }
        public static void Play(this Tween t) { t.playing = true; }
        public static void Restart(this Tween t)
        {
            t.Rewind();
            t.playing = true;
            // Here a tween killed by finishing is put back into the running list. In DOTween a
            // completed tween is killed by default and can no longer be restarted.
            if (t.killed)
            {
                t.killed = false;
                DOTween.running.Add(t);
            }
        }
        public static void Rewind(this Tween t)
        {
            t.Rewind();
            t.playing = false;
        }
    }
}
