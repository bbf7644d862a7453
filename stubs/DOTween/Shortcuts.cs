// Part of the small DOTween replacement: the shortcuts the game's scripts call, on the engine
// stand-in's Transform, RectTransform and Text.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0;
            return new Tweener(target, duration, () => from = get(), f => set(f >= 1 ? end : from + (end - from) * f));
        }

        static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = get(), f => set(f >= 1 ? end : Vector3.Lerp(from, end, f)));
        }

        static Vector3 With(Vector3 v, int axis, float value) { v[axis] = value; return v; }

        static Tweener MoveAxis(Transform t, int axis, float end, float duration) =>
            Float(t, duration, () => t.position[axis], v => t.position = With(t.position, axis, v), end);

        static Tweener LocalMoveAxis(Transform t, int axis, float end, float duration) =>
            Float(t, duration, () => t.localPosition[axis], v => t.localPosition = With(t.localPosition, axis, v), end);

        static Tweener ScaleAxis(Transform t, int axis, float end, float duration) =>
            Float(t, duration, () => t.localScale[axis], v => t.localScale = With(t.localScale, axis, v), end);

        public static Tweener DOMoveX(this Transform t, float end, float duration) => MoveAxis(t, 0, end, duration);
        public static Tweener DOMoveY(this Transform t, float end, float duration) => MoveAxis(t, 1, end, duration);
        public static Tweener DOMoveZ(this Transform t, float end, float duration) => MoveAxis(t, 2, end, duration);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) => LocalMoveAxis(t, 0, end, duration);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => LocalMoveAxis(t, 1, end, duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) => ScaleAxis(t, 0, end, duration);
        public static Tweener DOScaleZ(this Transform t, float end, float duration) => ScaleAxis(t, 2, end, duration);

        public static Tweener DOScale(this Transform t, float end, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, Vector3.one * end);

        /// <summary>Fast takes the shorter way round each axis; FastBeyond360 goes from the present
        /// angles to the given ones as they are; LocalAxisAdd turns by the given angles about the
        /// object's own axes.</summary>
        static Tweener Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local)
        {
            Quaternion startRotation = default;
            Vector3 from = default, by = default;
            return new Tweener(t, duration, () =>
            {
                startRotation = local ? t.localRotation : t.rotation;
                from = startRotation.eulerAngles;
                by = end - from;
                if (mode == RotateMode.Fast)
                    for (int a = 0; a < 3; a++) by[a] = (float)Math.IEEERemainder(by[a], 360);
            }, f =>
            {
                var r = mode == RotateMode.LocalAxisAdd ? startRotation * Quaternion.Euler(end * f) : Quaternion.Euler(f >= 1 ? end : from + by * f);
                if (local) t.localRotation = r; else t.rotation = r;
            });
        }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, end, duration, mode, false);

        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, end, duration, mode, true);

        /// <summary>A straight line to the end with numJumps parabolas of the given power on top.</summary>
        public static Tweener DOJump(this Transform t, Vector3 end, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.position, f =>
            {
                // DOTween's DOJump returns a Sequence and takes a snapping flag; this one is a
                // single linear Tweener. Its rise in each hop is 4 × power × h(1 - h), so power 1
                // at mid-hop (h = 0.5) adds 1.
                float hop = f * numJumps % 1;
                t.position = f >= 1 ? end : Vector3.Lerp(from, end, f) + Vector3.up * (jumpPower * 4 * hop * (1 - hop));
            }) { linear = true };
        }

        static readonly System.Random shake = new System.Random(1);

        /// <summary>Random offsets within the strength that die away, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            Vector3 from = default;
            return new Tweener(t, duration, () => from = t.position, f =>
            {
                // Vibrato, randomness and snapping are ignored here. In DOTween they set how often
                // the shake changes, how far its direction varies, and whether positions round to
                // whole numbers. Every frame draws a fresh offset from a source seeded with 1.
                float s = strength * (1 - f);
                t.position = from + new Vector3((float)(shake.NextDouble() * 2 - 1) * s, (float)(shake.NextDouble() * 2 - 1) * s, (float)(shake.NextDouble() * 2 - 1) * s);
            }) { linear = true };
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration)
        {
            float from = 0;
            return new Tweener(t, duration, () => from = t.anchoredPosition.y,
                f => t.anchoredPosition = new Vector2(t.anchoredPosition.x, f >= 1 ? end : from + (end - from) * f));
        }

        public static Tweener DOFade(this Text text, float end, float duration)
        {
            float from = 0;
            return new Tweener(text, duration, () => from = text.color.a, f =>
            {
                var c = text.color;
                text.color = new Color(c.r, c.g, c.b, f >= 1 ? end : from + (end - from) * f);
            });
        }
    }
}
