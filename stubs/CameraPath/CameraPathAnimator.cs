// Stand-in for the camera path package's CameraPathAnimator: there is no path, so it finishes on
// its first frame after it starts and raises AnimationFinishedEvent once.
using System;
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public Transform animationObject;
    public event Action AnimationFinishedEvent;
    private bool finished;

    void Update()
    {
        if (finished) return;
        finished = true;
        if (AnimationFinishedEvent != null) AnimationFinishedEvent();
    }
}
