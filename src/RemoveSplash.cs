/*
 * Half a second after the first Start of any instance, calls the static removeSplash method of an
 * Android Java activity class, and any exception is only logged. Later instances just disable
 * themselves.
 */
using System;
using UnityEngine;

public class RemoveSplash : MonoBehaviour
{
    static bool hasRemoved = false;
    static Action onRemoved;
    void Start()
    {
        enabled = false;

        if (hasRemoved)    return;
        hasRemoved = true;
        DelayInvoke.delayDo(delegate
        {
            try
            {
                AndroidJavaClass splashActivity = new AndroidJavaClass("com.example.showunitysplash.MainActivity");
                if (splashActivity != null)
                {
                    splashActivity.CallStatic("removeSplash");
                }
            }
            catch (Exception e)
            {
                Debug.Log("eat error, msg as follow: \n" + e.Message);
            }
        }, 0.5f);
    }
}
