// A small replacement of the DOTween tween library, written from its callers in the game's
// scripts: tweens advance on the engine stand-in's frames, take their start value when they start,
// end exactly on the target, then run OnComplete and are killed unless SetAutoKill(false).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, OutBounce, OutBack }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool autoKill = true;
        float _position;
        bool _started, _complete, _backwards;

        internal abstract bool TargetGone();
        internal abstract void Begin();
        /// <summary>Shows the tween at a fraction of one loop, from 0 to 1.</summary>
        internal abstract void Render(float fraction);

        public void PlayForward() => _backwards = false;
        public void PlayBackwards() => _backwards = true;

        /// <summary>Moves the tween on by dt; true when it is done with and leaves the update.</summary>
        internal bool Advance(float dt)
        {
            if (TargetGone()) return true;
            if (!_started) { _started = true; Begin(); }
            float total = duration * loops;
            _position = _backwards ? Math.Max(0, _position - dt) : Math.Min(total, _position + dt);
            if (duration <= 0) Render(_backwards ? 0 : 1);
            else
            {
                int loop = Math.Min(loops - 1, (int)(_position / duration));
                Render(Math.Min(1, (_position - loop * duration) / duration));
            }
            if (_position < total) { _complete = false; return false; }
            if (_backwards || _complete) return false;
            _complete = true;
            onComplete?.Invoke();
            return autoKill;
        }

        internal static float Eased(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutBack:
                    const float c1 = 1.70158f;
                    return 1 + (c1 + 1) * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d; return n * t * t + 0.984375f;
                default:
                    return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object _target;
        readonly Action _begin;
        readonly Action<float> _apply;
        internal bool linear;

        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            _target = target; this.duration = duration; _begin = begin; _apply = apply;
            TweenManager.Add(this);
        }

        internal override bool TargetGone() => !_target;
        internal override void Begin() => _begin();
        internal override void Render(float fraction) => _apply(fraction >= 1 ? 1 : linear ? fraction : Eased(ease, fraction));
    }

    public class Sequence : Tween
    {
        readonly List<Tween> _items = new List<Tween>();
        readonly HashSet<Tween> _begun = new HashSet<Tween>();

        internal Sequence() { TweenManager.Add(this); }

        public Sequence Append(Tween t)
        {
            TweenManager.Remove(t);
            _items.Add(t);
            duration += t.duration;
            return this;
        }

        internal override bool TargetGone() => _items.Any(t => t.TargetGone());
        internal override void Begin() { }

        internal override void Render(float fraction)
        {
            float time = fraction * duration, start = 0;
            foreach (var t in _items)
            {
                if (time < start) break;
                if (_begun.Add(t)) t.Begin();
                t.Render(t.duration <= 0 ? 1 : Math.Min(1, (time - start) / t.duration));
                start += t.duration;
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();
    }

    static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        static TweenManager() { Player.TweenUpdate += Update; }
        internal static void Add(Tween t) => active.Add(t);
        internal static void Remove(Tween t) => active.Remove(t);

        static void Update()
        {
            foreach (var t in active.ToList())
                if (t.Advance(UnityEngine.Time.deltaTime)) active.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// A count of -1, which DOTween takes as looping without end, is raised to 1 here, so such
        /// a tween plays once and completes.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = Math.Max(1, loops); return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
    }
}
