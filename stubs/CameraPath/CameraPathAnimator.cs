// Small working replacement for the Camera Path plug-in's CameraPathAnimator, written from its callers: a timed path that reports its end.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public delegate void AnimationFinishedEventHandler();
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    /// <summary>Seconds the path takes to run.</summary>
    public float duration = 3f;
    float time;
    bool playing;

    public void Play() { playing = true; }
    public void Stop() { playing = false; }

    /// <summary>Moves to a point of the path, 0 the start and 1 the end.</summary>
    public void Seek(float value) { time = Mathf.Clamp(value, 0f, 1f) * duration; }

    void Update()
    {
        if (!playing) return;
        time += Time.deltaTime;
        if (time < duration) return;
        time = duration;
        playing = false;
        if (AnimationFinishedEvent != null) AnimationFinishedEvent();
    }
}
