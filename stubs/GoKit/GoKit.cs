// Stand-in for Prime31 GoKit (Go, GoTweenConfig, GoTween and the Transform.scaleTo extension). A hidden
// manager object ticks the tweens each Update (or FixedUpdate) with linear easing, sets the end values
// exactly, then calls the completion handler. GoKit's enums live in src/GoEnums.cs, which this assembly
// cannot see, so the two builders that take them accept any enum and read the member by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class GoTweenConfig
{
    // Each property, given the target when the tween starts, reads its start value and returns the setter for progress 0..1.
    internal readonly List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
    internal bool fixedUpdate;
    internal Action<AbstractGoTween> onCompleteHandler;

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return vector(t => t.localPosition, (t, v) => t.localPosition = v, endValue, isRelative);
    }

    public GoTweenConfig position(Vector3 endValue)
    {
        return vector(t => t.position, (t, v) => t.position = v, endValue, false);
    }

    public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
    {
        return vector(t => t.localScale, (t, v) => t.localScale = v, endValue, isRelative);
    }

    /// <summary>Moves the Euler angles as plain numbers, so 0 to 360 is a full turn.</summary>
    public GoTweenConfig eulerAngles(Vector3 endValue, bool isRelative = false)
    {
        return vector(t => t.eulerAngles, (t, v) => t.eulerAngles = v, endValue, isRelative);
    }

    public GoTweenConfig localEulerAngles(Vector3 endValue)
    {
        return vector(t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, endValue, false);
    }

    public GoTweenConfig localRotation(Quaternion endValue)
    {
        properties.Add(target =>
        {
            Transform trans = (Transform)target;
            Quaternion start = trans.localRotation;
            return p => trans.localRotation = p >= 1f ? endValue : Quaternion.Slerp(start, endValue, p);
        });
        return this;
    }

    /// <summary>Tweens a public float property of the target, found by name.</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue)
    {
        properties.Add(target =>
        {
            PropertyInfo prop = target.GetType().GetProperty(propertyName);
            float start = (float)prop.GetValue(target, null);
            return p => prop.SetValue(target, p >= 1f ? endValue : start + (endValue - start) * p, null);
        });
        return this;
    }

    /// <summary>A shake without the jitter: holds the local position and ends where it began.</summary>
    public GoTweenConfig shake(Vector3 shakeMagnitude, Enum shakeType, int frameMod, bool useLocalProperties)
    {
        properties.Add(target =>
        {
            Transform trans = (Transform)target;
            Vector3 origin = trans.localPosition;
            return p => trans.localPosition = origin;
        });
        return this;
    }

    /// <summary>GoUpdateType.FixedUpdate ticks the tween in FixedUpdate; any other type in Update.</summary>
    public GoTweenConfig setUpdateType(Enum updateType)
    {
        fixedUpdate = updateType.ToString() == "FixedUpdate";
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        onCompleteHandler = onComplete;
        return this;
    }

    private GoTweenConfig vector(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 value, bool isRelative)
    {
        properties.Add(target =>
        {
            Transform trans = (Transform)target;
            Vector3 start = get(trans);
            Vector3 end = isRelative ? start + value : value;
            return p => set(trans, p >= 1f ? end : start + (end - start) * p);
        });
        return this;
    }
}

public abstract class AbstractGoTween
{
    internal Action<AbstractGoTween> onComplete;

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        this.onComplete = onComplete;
    }
}

public class GoTween : AbstractGoTween
{
    internal readonly object target;
    internal readonly GoTweenConfig config;
    private readonly float duration;
    private float elapsed;
    private List<Action<float>> setters;

    internal GoTween(object target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        onComplete = config.onCompleteHandler;
    }

    /// <summary>Advances the tween; true once it has reached its end.</summary>
    internal bool tick(float deltaTime)
    {
        if (setters == null)
        {
            setters = new List<Action<float>>();
            foreach (Func<object, Action<float>> property in config.properties) setters.Add(property(target));
        }
        elapsed += deltaTime;
        float progress = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        foreach (Action<float> set in setters) set(progress);
        return progress >= 1f;
    }
}

public static class Go
{
    private static readonly List<GoTween> tweens = new List<GoTween>();
    private static GoManager manager;

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        if (manager == null)
        {
            GameObject go = new GameObject("GoKit");
            Object.DontDestroyOnLoad(go);
            manager = go.AddComponent<GoManager>();
        }
        GoTween tween = new GoTween(target, duration, config);
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Stops every tween of the target where it is, without completing it.</summary>
    public static void killAllTweensWithTarget(object target)
    {
        tweens.RemoveAll(t => ReferenceEquals(t.target, target));
    }

    internal static void tick(bool fixedUpdate)
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween) || tween.config.fixedUpdate != fixedUpdate) continue;
            // A tween whose target object was destroyed just stops.
            if (tween.target is Object && (Object)tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (!tween.tick(Time.deltaTime)) continue;
            tweens.Remove(tween);
            if (tween.onComplete != null) tween.onComplete(tween);
        }
    }
}

internal class GoManager : MonoBehaviour
{
    private void Update() { Go.tick(false); }
    private void FixedUpdate() { Go.tick(true); }
}

public static class GoKitTweenExtensions
{
    public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue, isRelative));
    }
}
