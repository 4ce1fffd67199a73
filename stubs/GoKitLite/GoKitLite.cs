// Stand-in for Prime31 GoKitLite and its easing functions. A hidden manager object ticks the tweens
// each Update with Time.deltaTime: it waits out the delay, moves the value by the ease, sets the end
// value exactly at the end, then calls the completion handler with the tween's transform.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Prime31.GoKitLite
{
    public class GoKitLite : MonoBehaviour
    {
        public class Tween
        {
            internal int id;
            internal Transform transform;
            internal Object target;
            internal float duration, delay, elapsed;
            internal Func<float, float, float> ease;
            // Run once the delay is over: reads the start value and returns the setter for eased progress (1 sets the end exactly).
            internal Func<Action<float>> prepare;
            internal Action<float> set;
            internal Action<Transform> onComplete;

            public Tween setCompletionHandler(Action<Transform> onComplete)
            {
                this.onComplete = onComplete;
                return this;
            }

            public int getId() { return id; }
        }

        private static GoKitLite _instance;
        private readonly List<Tween> tweens = new List<Tween>();
        private int lastId;

        public static GoKitLite instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("GoKitLite");
                    Object.DontDestroyOnLoad(go);
                    _instance = go.AddComponent<GoKitLite>();
                }
                return _instance;
            }
        }

        public Tween localPositionTo(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> ease = null, bool isRelative = false)
        {
            return vectorTween(trans, duration, delay, ease, () => trans.localPosition, v => trans.localPosition = v, targetPosition, isRelative, false);
        }

        /// <summary>Moves from the given position (or current + it when relative) to where the transform is now.</summary>
        public Tween localPositionFrom(Transform trans, float duration, Vector3 targetPosition, float delay = 0, Func<float, float, float> ease = null, bool isRelative = false)
        {
            return vectorTween(trans, duration, delay, ease, () => trans.localPosition, v => trans.localPosition = v, targetPosition, isRelative, true);
        }

        public Tween scaleTo(Transform trans, float duration, Vector3 targetScale, float delay = 0, Func<float, float, float> ease = null, bool isRelative = false)
        {
            return vectorTween(trans, duration, delay, ease, () => trans.localScale, v => trans.localScale = v, targetScale, isRelative, false);
        }

        public Tween localRotationTo(Transform trans, float duration, Vector3 targetEulers, float delay = 0, Func<float, float, float> ease = null, bool isRelative = false)
        {
            return add(trans, trans, duration, delay, ease, () =>
            {
                Quaternion start = trans.localRotation;
                Quaternion end = isRelative ? start * Quaternion.Euler(targetEulers) : Quaternion.Euler(targetEulers);
                return p => trans.localRotation = p == 1f ? end : Quaternion.Slerp(start, end, p);
            });
        }

        public Tween propertyTween(FloatTweenPropertyLite property, float duration, float delay = 0, Func<float, float, float> ease = null)
        {
            return add(null, property.target as Object, duration, delay, ease, property.prepare);
        }

        public bool isTweenActive(int id)
        {
            return tweens.Exists(t => t.id == id);
        }

        /// <summary>Stops the tween where it is, without completing it.</summary>
        public void stopTween(int id)
        {
            tweens.RemoveAll(t => t.id == id);
        }

        private Tween vectorTween(Transform trans, float duration, float delay, Func<float, float, float> ease,
            Func<Vector3> get, Action<Vector3> set, Vector3 value, bool isRelative, bool from)
        {
            return add(trans, trans, duration, delay, ease, () =>
            {
                Vector3 current = get();
                Vector3 other = isRelative ? current + value : value;
                Vector3 start = from ? other : current, end = from ? current : other;
                return p => set(p == 1f ? end : start + (end - start) * p);
            });
        }

        private Tween add(Transform trans, Object target, float duration, float delay, Func<float, float, float> ease, Func<Action<float>> prepare)
        {
            Tween tween = new Tween
            {
                id = ++lastId, transform = trans, target = target, duration = duration, delay = delay,
                ease = ease ?? GoKitLiteEasing.Linear.EaseNone, prepare = prepare
            };
            tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                // A tween whose object was destroyed just stops.
                if (!ReferenceEquals(tween.target, null) && tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                if (tween.elapsed < tween.delay) continue;
                if (tween.set == null) tween.set = tween.prepare();
                float time = tween.elapsed - tween.delay;
                bool done = time >= tween.duration;
                tween.set(done ? 1f : tween.ease(time, tween.duration));
                if (!done) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete(tween.transform);
            }
        }
    }

    /// <summary>Tweens a public float property of the target, found by name.</summary>
    public class FloatTweenPropertyLite
    {
        internal readonly object target;
        private readonly string propName;
        private readonly float endValue;

        public FloatTweenPropertyLite(object target, string propName, float endValue)
        {
            this.target = target;
            this.propName = propName;
            this.endValue = endValue;
        }

        internal Action<float> prepare()
        {
            PropertyInfo prop = target.GetType().GetProperty(propName);
            float start = (float)prop.GetValue(target, null);
            return p => prop.SetValue(target, p == 1f ? endValue : start + (endValue - start) * p, null);
        }
    }
}

namespace GoKitLiteEasing
{
    // Robert Penner's equations: (elapsed time, duration) gives progress, 0 at the start and 1 at the end.
    public static class Linear
    {
        public static float EaseNone(float t, float d) { return t / d; }
    }

    public static class Bounce
    {
        public static float EaseOut(float t, float d)
        {
            t /= d;
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public static class Elastic
    {
        public static float EaseOut(float t, float d)
        {
            if (t == 0f) return 0f;
            t /= d;
            if (t == 1f) return 1f;
            float p = d * 0.3f, s = p / 4f;
            return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * d - s) * (2f * Mathf.PI) / p) + 1f;
        }
    }
}
