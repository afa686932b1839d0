// Stand-in for the DOTween plug-in (DG.Tweening): float tweens that advance on the engine's frames.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var t = new Tween { from = getter(), to = endValue, setter = setter, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static void Clear() => tweens.Clear();

        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.Step(deltaTime)) tweens.Remove(t);
            }
        }
    }

    public class Tween
    {
        internal float from, to, duration, elapsed;
        internal Action<float> setter;
        Action onStepComplete;
        int loops = 1, done;
        bool playing = true, autoKill = true;

        public Tween Play() { playing = true; return this; }
        public Tween Pause() { playing = false; return this; }
        public Tween OnStepComplete(Action action) { onStepComplete = action; return this; }
        public Tween SetLoops(int count) { loops = count; return this; }
        public Tween SetAutoKill(bool value) { autoKill = value; return this; }

        internal bool Step(float deltaTime)
        {
            if (!playing) return false;
            elapsed = Math.Min(elapsed + deltaTime, duration);
            // Values move linearly here, unlike DOTween, whose default ease is OutQuad.
            setter(from + (to - from) * elapsed / duration);
            if (elapsed < duration) return false;
            elapsed = 0;
            onStepComplete?.Invoke();
            if (loops == -1 || ++done < loops) return false;
            playing = false;
            return autoKill;
        }
    }

    /// <summary>
    /// Sequence adds nothing to Tween in this stub, unlike DOTween, where it chains child tweens.
    /// </summary>
    public class Sequence : Tween { }
}
