/*
 * Runs an action after a delay in seconds, using a coroutine on one hidden host object that
 * survives scene loads and is created on the first call.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class DelayInvoke : MonoBehaviour {
    /// <summary>
    /// AddComponent calls Awake at once, so instance is set before delayDo starts its coroutine;
    /// disabling the component does not stop coroutines.
    /// </summary>
    void Awake()
    {
        enabled = false;
        instance = this;
    }

    private static bool hasInit;
    private static DelayInvoke instance;
    public static void delayDo(Action action, float delayTime)
    {
        if (!hasInit)
        {
            hasInit = true;
            GameObject obj = new GameObject("DelayInvoke");
            obj.AddComponent<DelayInvoke>();
            GameObject.DontDestroyOnLoad(obj);
        }
        instance.StartCoroutine(start(action, delayTime));
    }

    private static IEnumerator start(Action action, float delayTime)
    {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the action back.
        yield return new WaitForSeconds(delayTime);
        if (action != null)
        {
            action();
        }
    }
}
