/*
 * Maps each Cinematic component on cinematicsHolder to its id when Awake runs, then forwards play,
 * stop, reset and finish-handler registration to the matching entry. The static instance and the
 * lookup exist only after Awake, so callers must run later.
 */
using UnityEngine;
using System.Collections.Generic;

public class CinematicManager : MonoBehaviour
{
	private static CinematicManager instance;
	public static CinematicManager Instance { get { return instance; } }
	
	Dictionary<string, Cinematic> cinematicDictionary;
	Cinematic[] cinematics;

	public Transform cinematicsHolder;

	private void Awake ()
	{
		instance = this;

		cinematicDictionary = new Dictionary<string, Cinematic>();

		cinematics = cinematicsHolder.GetComponents<Cinematic>();

		for (int i = 0; i < cinematics.Length; i++)
		{
			// When two components share an id, only the first one found is kept and later ones are
			// skipped.
			if (!cinematicDictionary.ContainsKey(cinematics[i].id))
			{
				cinematicDictionary.Add(cinematics[i].id, cinematics[i]);
			}
		}
	}

	public void StopCinematic (string id)
	{
		// The indexer throws KeyNotFoundException for an unknown id, here and in every forwarding
		// method below.
		cinematicDictionary[id].Stop();
	}

	public void ResetCinematic(string id)
	{
		cinematicDictionary[id].Reset();
	}

	public void PlayCinematic(string id)
	{
		cinematicDictionary[id].Play();
	}

	public void RegisterOnFinish(string id, CameraPathAnimator.AnimationFinishedEventHandler Cinematic_FinishedPlaying)
	{
		cinematicDictionary[id].RegisterToFinish(Cinematic_FinishedPlaying);
	}

	public void UnregisterOnFinish(string id, CameraPathAnimator.AnimationFinishedEventHandler Cinematic_FinishedPlaying)
	{
		cinematicDictionary[id].UnregisterFromFinish(Cinematic_FinishedPlaying);
	}
}
