// Stand-in for DOTween: position tweens on transforms and sequences, stepped by EngineLoop.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Advances position tweens and sequences by the time step of EngineLoop.Frame, easing moves
    /// with OutQuad but not shakes. A running tween whose target has been destroyed stops without
    /// calling onComplete. A tween added to a sequence leaves the running list, and the sequence
    /// steps it from then on.
    /// </summary>
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float _duration;
        internal float _elapsed;
        internal bool _started, _killed;
        internal object _target;

        public void Kill(bool a_complete = false)
        {
            if (_killed) return;
            if (a_complete) { _Apply(_duration); _killed = true; onComplete?.Invoke(); }
            _killed = true;
        }

        /// <summary>Moves to a_time seconds from its start.</summary>
        internal abstract void _Apply(float a_time);
        internal virtual void _Begin() { }

        /// <summary>DOTween's default ease, OutQuad.</summary>
        internal static float _Eased(float a_t) => 1 - (1 - a_t) * (1 - a_t);

        /// <summary>One frame; true when finished.</summary>
        internal bool _Step(float a_dt)
        {
            if (_killed) return true;
            if (_target is UnityEngine.Object o && o == null) { _killed = true; return true; }
            if (!_started) { _started = true; _Begin(); }
            _elapsed = Math.Min(_elapsed + a_dt, _duration);
            _Apply(_elapsed);
            if (_elapsed < _duration || _killed) return _killed;
            _killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Func<Vector3> _getter;
        internal Action<Vector3> _setter;
        internal Func<Vector3, float, Vector3> _interpolate;
        Vector3 _from;

        internal override void _Begin() { _from = _getter(); }

        internal override void _Apply(float a_time)
        {
            if (!_started) { _started = true; _Begin(); }
            float t = _duration <= 0 ? 1 : Mathf.Clamp01(a_time / _duration);
            _setter(_interpolate(_from, t));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> _items = new List<(float, Tween)>();
        float _lastStart;

        public Sequence Append(Tween a_tween)
        {
            Add(_duration, a_tween);
            return this;
        }

        public Sequence Join(Tween a_tween)
        {
            Add(_lastStart, a_tween);
            return this;
        }

        public Sequence Insert(float a_atPosition, Tween a_tween)
        {
            Add(a_atPosition, a_tween);
            return this;
        }

        void Add(float a_at, Tween a_tween)
        {
            DOTween.s_tweens.Remove(a_tween);
            _items.Add((a_at, a_tween));
            _lastStart = a_at;
            _duration = Math.Max(_duration, a_at + a_tween._duration);
        }

        internal override void _Apply(float a_time)
        {
            foreach (var (at, tween) in _items)
            {
                if (tween._killed || a_time < at) continue;
                float local = Math.Min(a_time - at, tween._duration);
                if (!tween._started) { tween._started = true; tween._Begin(); }
                tween._elapsed = local;
                tween._Apply(local);
                if (local >= tween._duration) { tween._killed = true; tween.onComplete?.Invoke(); }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            s_tweens.Add(s);
            return s;
        }

        public static int Kill(object a_target, bool a_complete = false)
        {
            int n = 0;
            foreach (Tween t in s_tweens.ToArray())
                if (!t._killed && ReferenceEquals(t._target, a_target)) { t.Kill(a_complete); n++; }
            return n;
        }

        internal static bool _Running => s_tweens.Exists(t => !t._killed);

        internal static void _Step(float a_dt)
        {
            foreach (Tween t in s_tweens.ToArray())
            {
                bool done;
                try { done = t._Step(a_dt); }
                catch (Exception ex) { Debug.LogException(ex); done = true; t._killed = true; }
                if (done) s_tweens.Remove(t);
            }
        }

        internal static void _Clear() => s_tweens.Clear();

        internal static Tweener _Add(Transform a_target, float a_duration, Func<Vector3> a_getter, Action<Vector3> a_setter, Func<Vector3, float, Vector3> a_interpolate)
        {
            var t = new Tweener { _target = a_target, _duration = a_duration, _getter = a_getter, _setter = a_setter };
            t._interpolate = (from, k) => a_interpolate(from, Tween._Eased(k));
            s_tweens.Add(t);
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// a_snapping is ignored here and in DOMoveX, DOMoveY and DOMoveZ, unlike DOTween, where
        /// true rounds the moved values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform a_target, Vector3 a_end, float a_duration, bool a_snapping = false)
            => DOTween._Add(a_target, a_duration, () => a_target.position, v => a_target.position = v, (f, k) => f + (a_end - f) * k);

        public static Tweener DOMoveX(this Transform a_target, float a_end, float a_duration, bool a_snapping = false)
            => DOTween._Add(a_target, a_duration, () => a_target.position, v => a_target.position = new Vector3(v.x, a_target.position.y, a_target.position.z), (f, k) => new Vector3(f.x + (a_end - f.x) * k, 0, 0));

        public static Tweener DOMoveY(this Transform a_target, float a_end, float a_duration, bool a_snapping = false)
            => DOTween._Add(a_target, a_duration, () => a_target.position, v => a_target.position = new Vector3(a_target.position.x, v.y, a_target.position.z), (f, k) => new Vector3(0, f.y + (a_end - f.y) * k, 0));

        public static Tweener DOMoveZ(this Transform a_target, float a_end, float a_duration, bool a_snapping = false)
            => DOTween._Add(a_target, a_duration, () => a_target.position, v => a_target.position = new Vector3(a_target.position.x, a_target.position.y, v.z), (f, k) => new Vector3(0, 0, f.z + (a_end - f.z) * k));

        /// <summary>Random offsets around the start, fading out, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform a_target, float a_duration, float a_strength = 1f, int a_vibrato = 10, float a_randomness = 90f, bool a_snapping = false, bool a_fadeOut = true)
        {
            // a_vibrato and a_randomness are ignored in this stub. Each frame takes a fresh random
            // offset on every axis, seeded by the target's instance id, and the offsets are not
            // eased. In DOTween, vibrato sets how much the shake vibrates and randomness sets how
            // far the shake directions vary.
            Tweener t = DOTween._Add(a_target, a_duration, () => a_target.position, v => a_target.position = v, null);
            var rnd = new System.Random(a_target.GetInstanceID());
            t._interpolate = (f, k) =>
            {
                if (k >= 1) return f;
                float s = a_strength * (a_fadeOut ? 1 - k : 1);
                return f + new Vector3((float)(rnd.NextDouble() * 2 - 1) * s, (float)(rnd.NextDouble() * 2 - 1) * s, (float)(rnd.NextDouble() * 2 - 1) * s);
            };
            return t;
        }

        public static int DOKill(this Transform a_target, bool a_complete = false) => DOTween.Kill(a_target, a_complete);
    }
}
