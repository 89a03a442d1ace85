// Stand-in for DOTween (DG.Tweening): DOLocalRotate run on the engine stand-in's frame loop, linear (the ease is stored), not DOTween itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, OutBounce }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal Ease ease;
        internal TweenCallback onComplete;
        internal abstract bool Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly Transform target;
        readonly Vector3 from, delta;
        readonly float duration;
        float elapsed;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.duration = duration;
            from = target.localEulerAngles;
            delta = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
        }

        // Shortest turn from a to b in degrees (RotateMode.Fast).
        static float Turn(float a, float b) { float d = (b - a) % 360f; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

        internal override bool Step(float dt)
        {
            if (!target) return false;
            elapsed += dt;
            float k = duration <= 0 || elapsed >= duration ? 1 : elapsed / duration;
            target.localEulerAngles = from + delta * k;
            if (k < 1) return true;
            try { onComplete?.Invoke(); }
            catch (Exception e) { UnityEngine.Debug.LogError(e); }
            return false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static void Step(float dt) { foreach (Tween t in tweens.ToArray()) if (!t.Step(dt)) tweens.Remove(t); }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The mode argument is ignored and every axis takes its shortest turn, whereas DOTween's
        /// other rotate modes, missing from the enum here, can spin past 360 degrees or add the
        /// angle to the current one.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = new Tweener(target, endValue, duration);
            DOTween.tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
