// Stand-in for DOTween (DG.Tweening), which can't be had here: transform tweens that the frame loop
// of the UnityEngine stand-in (Engine.Frame) moves each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    // DOTween's default ease is OutQuad.
    public enum Ease { OutQuad, Linear }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, jumpPower;
        internal int jumps;
        internal double start;
        internal Ease ease;
        internal TweenCallback onComplete;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static bool Active => tweens.Count != 0;

        internal static Tween Add(Transform target, Vector3 to, float duration, float jumpPower = 0, int jumps = 0)
        {
            var tween = new Tween { target = target, from = target.position, to = to, duration = duration, jumpPower = jumpPower, jumps = jumps, start = Engine.now };
            tweens.Add(tween);
            return tween;
        }

        // A tween added during this step (by a callback) moves from the next frame on.
        internal static void Step()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!tweens.Contains(t)) continue;
                var done = Engine.Done(t.start, t.duration);
                var p = done ? 1 : (float)((Engine.now - t.start) / t.duration);
                if (t.ease == Ease.OutQuad) p *= 2 - p;
                var hop = p * t.jumps % 1;
                t.target.position = done ? t.to : Vector3.Lerp(t.from, t.to, p) + Vector3.up * (t.jumpPower * 4 * hop * (1 - hop));
                if (!done) continue;
                tweens.Remove(t);
                if (t.onComplete != null) Engine.Safely(() => t.onComplete());
            }
        }

        internal static void KillAll() => tweens.Clear();

        internal static int Kill(Transform target) => tweens.RemoveAll(t => t.target == target);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) => DOTween.Add(target, endValue, duration);

        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            DOTween.Add(target, endValue, duration, jumpPower, numJumps);

        // Stops the target's tweens without completing them.
        public static int DOKill(this Component target) => DOTween.Kill(target.transform);
    }
}
