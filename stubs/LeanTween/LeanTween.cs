// Stand-in for LeanTween (a tweening library): value tweens that call back each frame with eased values.
// Written from what the game's scripts call; not LeanTween's code. See README.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum LeanTweenType { linear, easeInOutSine }

public class LTDescr
{
    internal GameObject target;
    internal Action<float> callback;
    internal float from, to, time, delay, elapsed;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setDelay(float seconds) { delay = seconds; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    /// <summary>Calls back with values from from to to over time seconds of game time.</summary>
    public static LTDescr value(GameObject gameObject, Action<float> callback, float from, float to, float time)
    {
        if (runner == null)
        {
            tweens.Clear();
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        LTDescr tween = new LTDescr { target = gameObject, callback = callback, from = from, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>True while a tween of the object runs or waits out its delay.</summary>
    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Any(t => t.target == gameObject);
    }

    /// <summary>Stops the object's tweens where they stand.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.target == gameObject);
    }

    internal static void Advance()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (t.target == null)
            {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += Time.deltaTime;
            if (t.elapsed < t.delay)
                continue;
            float f = t.time > 0 ? Math.Min(1f, (t.elapsed - t.delay) / t.time) : 1f;
            if (t.ease == LeanTweenType.easeInOutSine)
                f = (float)(1 - Math.Cos(Math.PI * f)) / 2f;
            if (t.elapsed - t.delay >= t.time)
                tweens.Remove(t);
            t.callback(t.from + (t.to - t.from) * f);
        }
    }
}

class LeanTweenRunner : MonoBehaviour
{
    void Update() { LeanTween.Advance(); }
}
