// Stand-in for DOTween: a tween moves its target from the current value to the end value over its
// duration in scaled time, advanced once a frame by Engine.Step, and dies with its target.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear, OutCubic, OutExpo }
    public enum ScrambleMode { None, Numerals }
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action<float> apply;
        internal TweenCallback onUpdate;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            Engine.animated.Add(Advance);
        }

        bool Advance()
        {
            if (!target) return false;
            elapsed += Time.deltaTime;
            float t = duration <= 0 || elapsed >= duration - 1e-5f ? 1f : elapsed / duration;
            apply(Curve(t));
            onUpdate?.Invoke();
            return t < 1f;
        }

        float Curve(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T Play<T>(this T t) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random rng = new System.Random();

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            float from = image.fillAmount;
            return new Tweener(image, duration, t => image.fillAmount = from + (endValue - from) * t);
        }

        public static Tweener DOColor(this Text text, Color endValue, float duration)
        {
            Color from = text.color;
            return new Tweener(text, duration, t => text.color = Color.Lerp(from, endValue, t));
        }

        /// <summary>
        /// snapping is ignored here and in DOAnchorPos, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = transform.position;
            return new Tweener(transform, duration, t => transform.position = from + (endValue - from) * t);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = target.anchoredPosition;
            return new Tweener(target, duration, t => target.anchoredPosition = from + (endValue - from) * t);
        }

        /// <summary>Reveals endValue a character at a time; Numerals shows random digits for the rest.</summary>
        public static Tweener DOText(this Text text, string endValue, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled and scrambleChars are ignored, so tags in endValue are revealed
            // character by character, unlike DOTween, which treats rich-text tags as whole units
            // when richTextEnabled is true.
            return new Tweener(text, duration, t =>
            {
                int shown = Math.Min(endValue.Length, (int)Math.Floor(t * endValue.Length + 1e-4));
                string rest = scrambleMode == ScrambleMode.Numerals
                    ? new string(Enumerable.Range(0, endValue.Length - shown).Select(_ => (char)('0' + rng.Next(10))).ToArray())
                    : "";
                text.text = endValue.Substring(0, shown) + rest;
            });
        }
    }
}
