/*
 * Wraps a CameraPathAnimator. Play and Reset rewind to the start first, Stop halts in place, and
 * the register methods add or remove a handler on its finished event, so each registration needs a
 * matching unregister.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour 
{

	public string id;
	public CameraPathAnimator pathAnimator;

	public void Reset()
	{
		pathAnimator.Seek(0);
		pathAnimator.Stop();
	}

	public void Play()
	{
		pathAnimator.Seek(0);
		pathAnimator.Play();
	}

	public void Stop()
	{
		pathAnimator.Stop();
	}

	public void RegisterToFinish(CameraPathAnimator.AnimationFinishedEventHandler onFinished)
	{
		pathAnimator.AnimationFinishedEvent += onFinished;
	}

	public void UnregisterFromFinish(CameraPathAnimator.AnimationFinishedEventHandler onFinished)
	{
		pathAnimator.AnimationFinishedEvent -= onFinished;
	}
}
