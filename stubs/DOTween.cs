// Stand-in for the tween library (DG.Tweening): the shortcuts and settings the game calls, really
// animating over the engine stand-in's frames on scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        internal readonly UnityEngine.Object target;
        readonly float duration;
        // Reads the start value when the tween begins, and gives the setter for progress 0 to 1.
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float delay;
        int loops = 1;
        LoopType loopType;
        Ease ease = Ease.OutQuad;
        TweenCallback onStart, onComplete;
        double elapsed;
        bool started;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween OnStart(TweenCallback action) { onStart = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static void StepAll(float dt)
        {
            foreach (var tween in running.ToList()) tween.Step(dt);
        }

        // A tween whose target is destroyed dies without calling back.
        void Step(float dt)
        {
            if (target.dying)
            {
                running.Remove(this);
                return;
            }

            elapsed += dt;
            if (elapsed < delay) return;

            if (!started)
            {
                started = true;
                apply = begin();
                onStart?.Invoke();
            }

            double time = Math.Min(elapsed - delay, duration * loops);
            int loop = Math.Min((int)(time / duration), loops - 1);
            float p = (float)((time - loop * duration) / duration);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            apply(ease == Ease.Linear ? p : p * (2 - p));

            if (elapsed - delay >= duration * loops)
            {
                running.Remove(this);
                onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform transform, float endValue, float duration) =>
            new Tween(transform, duration, () =>
            {
                var from = transform.localScale;
                var change = new Vector3(endValue, endValue, endValue) - from;
                return p => transform.localScale = from + change * p;
            });

        public static Tween DOMoveY(this Transform transform, float endValue, float duration) =>
            new Tween(transform, duration, () =>
            {
                float from = transform.position.y;
                return p => transform.position = new Vector3(transform.position.x, from + (endValue - from) * p, transform.position.z);
            });

        // Swings vibrato times along punch, fading out, and ends where it began; elasticity scales
        // the swings back.
        public static Tween DOPunchPosition(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity) =>
            new Tween(transform, duration, () =>
            {
                var from = transform.position;
                return p =>
                {
                    float swing = (float)Math.Sin(p * vibrato * Math.PI) * (1 - p);
                    transform.position = from + punch * (swing < 0 ? swing * elasticity : swing);
                };
            });

        // Stops the target's tweens where they are, with no callbacks.
        public static int DOKill(this Component target) => Tween.running.RemoveAll(tween => tween.target == target);

        public static Tween DOFade(this Text text, float endValue, float duration) =>
            new Tween(text, duration, () =>
            {
                float from = text.color.a;
                return p => text.color.a = from + (endValue - from) * p;
            });
    }
}
