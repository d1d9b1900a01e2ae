using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HighscoreParticles: MonoBehaviour
{		
	public GameObject textHolder;
	public float textDelay = 0;
	public CameraPathAnimator pathAnimator;
	public GameObject[] objects;
	public bool[] initialStates;

	void OnEnable() // called when the GameObject is turned on and enabled: 
	{
		// initialStates must be at least as long as objects, indexed in parallel.
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(initialStates[i]);	
		}
		this.PlayCameraAnimation ();
		StartCoroutine (this.DelayText ());
	}

	IEnumerator DelayText() {
		yield return new WaitForSeconds (this.textDelay);
		this.textHolder.SetActive (true);
	}
		
	public void Reset()
	{
		// Rewinds and stops first so Play always starts the path from its beginning.
		this.pathAnimator.Seek (0);
		this.pathAnimator.Stop ();
	}

	public void Play()
	{
		this.pathAnimator.Seek (0);
		this.pathAnimator.Play ();
	}

	[ContextMenu ("Play Animation()")]
	public void PlayCameraAnimation()
	{	
		Reset ();
		Play ();
	}

}
