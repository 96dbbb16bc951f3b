// Stand-in for DOTween (DG.Tweening), a working replacement written from the calls the game makes:
// tweens move a value from its start to its end over the duration along the ease's curve, with
// delay, loops, From(), callbacks and sequences, updated each frame in scaled time by a hidden
// object kept across scenes. A tween whose target is destroyed is killed without its callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>
    /// TweenerCore carries none of the real class's startValue, endValue or changeValue fields, so
    /// code that reads them from a tween has nothing to read here.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, OutQuad, OutBounce, OutElastic, InElastic, OutBack }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, position;
        internal int loops = 1, doneLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, killed, started, complete;
        internal TweenCallback onComplete, onUpdate, onStepComplete;

        internal abstract void Begin();
        internal abstract void Render(float fraction);

        internal bool TargetGone => target is UnityEngine.Object o && !o;

        internal void Update(float dt)
        {
            if (killed || complete || !playing) return;
            if (TargetGone) { killed = true; return; }
            position += dt;
            float run = position - delay;
            if (run < 0) return;
            if (!started) { started = true; Begin(); }
            int total = duration <= 0 ? 1 : loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            int done = duration <= 0 ? 1 : (int)Math.Min(run / duration, total);
            bool finished = done >= total;
            int loop = finished ? total - 1 : done;
            float f = finished ? 1 : (run - done * duration) / duration;
            Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - f : f);
            onUpdate?.Invoke();
            while (doneLoops < done && !killed)
            {
                doneLoops++;
                onStepComplete?.Invoke();
            }
            if (finished && !killed)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.OutBack: return 1 + (back + 1) * (float)Math.Pow(t - 1, 3) + back * (float)Math.Pow(t - 1, 2);
                case Ease.OutElastic: return t <= 0 || t >= 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InElastic: return t <= 0 || t >= 1 ? t : (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5 / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d; return n * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Action begin, from;
        internal Action<float> apply;
        internal override void Begin() => begin();
        internal override void Render(float fraction) => apply(Evaluate(ease, fraction));
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> children = new List<(float, Tween)>();

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            children.Add((duration, t));
            duration += t.delay + t.duration * Math.Max(t.loops, 1);
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            for (int i = 0; i < children.Count; i++) children[i] = (children[i].at + interval, children[i].tween);
            duration += interval;
            return this;
        }

        internal override void Begin() { }

        internal override void Render(float fraction)
        {
            float time = fraction * duration;
            // Each child plays once and then holds its end value, even though Append counted its
            // loops into the sequence's length, and a child's own onUpdate, onStepComplete and
            // onComplete never run; in DOTween, nested tweens play their loops and call their
            // callbacks.
            foreach (var (at, t) in children)
            {
                float run = time - at - t.delay;
                if (run < 0 || t.killed || t.TargetGone) continue;
                if (!t.started) { t.started = true; t.Begin(); }
                t.Render(t.duration <= 0 ? 1 : Math.Min(run / t.duration, 1));
            }
        }

        internal IEnumerable<Tween> Children => children.Select(c => c.tween);
    }

    /// <summary>Updates every tween each frame, from a hidden object kept across scenes.</summary>
    sealed class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent component;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!component)
            {
                var go = new GameObject("[DOTween]");
                component = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            active.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToList()) Engine.Guard(() => t.Update(dt));
            active.RemoveAll(t => t.killed || t.complete);
        }

        internal static void Reset() { active.Clear(); component = null; }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweens.Build(new TweenerCore<float, float, FloatOptions>(), null, duration, () => getter(), v => setter(v), () => endValue, (a, b, f) => a + (b - a) * f);

        public static Sequence Sequence() => Add(new Sequence());

        public static int KillAll()
        {
            var all = active.ToList();
            foreach (var t in all) t.killed = true;
            active.Clear();
            return all.Count;
        }

        internal static int Kill(object target)
        {
            var hit = active.Where(t => t.target == target && !t.killed && !t.complete).ToList();
            foreach (var t in hit) t.killed = true;
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        /// <summary>Jumps to the given value now and tweens back to where the target was.</summary>
        public static T From<T>(this T t) where T : Tweener { t.from(); return t; }
        /// <summary>
        /// The isRelative flag is ignored here, while DOTween treats the given value as an offset
        /// from the target's current value when it is true.
        /// </summary>
        public static T From<T>(this T t, bool isRelative) where T : Tweener { t.from(); return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// The complete argument is ignored, so a killed tween stops where it is; DOTween, given
        /// true, first sends the tween to its end and runs its OnComplete.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t.killed = true;
            if (t is Sequence s) foreach (var c in s.Children) c.killed = true;
        }

        public static bool IsPlaying(this Tween t) => t.playing && !t.killed && !t.complete;
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }

    static class Tweens
    {
        static readonly System.Random shake = new System.Random(1);

        internal static TW Build<TW, T>(TW tw, object target, float duration, Func<T> get, Action<T> set, Func<T> end, Func<T, T, float, T> lerp) where TW : Tweener
        {
            T start = default, to = default;
            bool fromMode = false;
            tw.target = target;
            tw.duration = duration;
            tw.begin = () => { if (!fromMode) { start = get(); to = end(); } };
            tw.from = () => { fromMode = true; to = get(); start = end(); set(start); };
            tw.apply = f => set(lerp(start, to, f));
            return DOTween.Add(tw);
        }

        internal static Tweener Vector(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            Build(new Tweener(), t, duration, get, set, () => end, Vector3.Lerp);

        internal static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end) =>
            Build(new Tweener(), target, duration, get, set, () => end, (a, b, f) => a + (b - a) * f);

        /// <summary>
        /// DORotate goes through here too and so works on local Euler angles, and WorldAxisAdd acts
        /// the same as LocalAxisAdd, whereas DOTween's DORotate uses the world rotation and
        /// WorldAxisAdd adds about world axes.
        /// </summary>
        internal static Tweener Rotation(Transform t, Vector3 end, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
                return Build(new Tweener(), t, duration, () => t.localRotation, r => t.localRotation = r, () => t.localRotation,
                    (s, _, f) => s * Quaternion.Euler(end * f));
            return Build(new Tweener(), t, duration, () => t.localEulerAngles, e => t.localEulerAngles = e,
                () => mode == RotateMode.Fast ? Nearest(t.localEulerAngles, end) : end, Vector3.Lerp);
        }

        static Vector3 Nearest(Vector3 from, Vector3 to) => from + new Vector3(Wrap(to.x - from.x), Wrap(to.y - from.y), Wrap(to.z - from.z));
        static float Wrap(float a) => ((a % 360) + 540) % 360 - 180;

        internal static Tweener Shake(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, float strength, bool fadeOut) =>
            Build(new Tweener(), t, duration, get, set, get, (s, _, f) =>
                f >= 1 ? s : s + new Vector3((float)shake.NextDouble() * 2 - 1, (float)shake.NextDouble() * 2 - 1, 0) * strength * (fadeOut ? 1 - f : 1));
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 end, float duration) => Tweens.Vector(t, duration, () => t.position, v => t.position = v, end);
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => Tweens.Vector(t, duration, () => t.localPosition, v => t.localPosition = v, end);
        public static Tweener DOScale(this Transform t, float end, float duration) => Tweens.Vector(t, duration, () => t.localScale, v => t.localScale = v, new Vector3(end, end, end));
        public static Tweener DOMoveX(this Transform t, float end, float duration) => Tweens.Float(t, duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), end);
        public static Tweener DOMoveY(this Transform t, float end, float duration) => Tweens.Float(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) => Tweens.Float(t, duration, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end);
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) => Tweens.Float(t, duration, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Tweens.Rotation(t, end, duration, mode);
        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Tweens.Rotation(t, end, duration, mode);
        public static Tweener DORotateQuaternion(this Transform t, Quaternion end, float duration) => Tweens.Rotation(t, end.eulerAngles, duration, RotateMode.Fast);

        /// <summary>
        /// Vibrato, randomness and snapping are ignored, which DOTween uses to shape the shake, and
        /// the offsets come from a generator with a fixed seed, so every run shakes along the same
        /// path.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            Tweens.Shake(t, duration, () => t.position, v => t.position = v, strength, fadeOut);

        public static Tweener DOShakeScale(this Transform t, float duration, float strength, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            Tweens.Shake(t, duration, () => t.localScale, v => t.localScale = v, strength, fadeOut);

        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) =>
            Tweens.Build(new Tweener(), r, duration, () => r.color, c => r.color = c, () => end, Color.Lerp);

        public static Tweener DOFade(this TMPro.TMP_Text text, float end, float duration) =>
            Tweens.Float(text, duration, () => text.color.a, a => text.color = new Color(text.color.r, text.color.g, text.color.b, a), end);

        public static Tweener DOValue(this UnityEngine.UI.Slider s, float end, float duration) => Tweens.Float(s, duration, () => s.value, v => s.value = v, end);

        /// <summary>
        /// As with Kill, complete is ignored: the target's tweens stop where they are and none of
        /// them runs its OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
