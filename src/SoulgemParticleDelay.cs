using System.Collections;
using UnityEngine;

/// <summary>
/// Starts the particles delayTime seconds after each enable.
/// </summary>
public class SoulgemParticleDelay : MonoBehaviour
{
	public ParticleSystem prtSyst;
	public float delayTime = 1.5f;


	#region MonoBehaviour

	private void OnEnable()
	{
		StartCoroutine(StartParticles());
	}

	private void OnDisable()
	{
		// Stops the pending Play; the next enable starts the delay again.
		StopAllCoroutines();
	}

	#endregion

	#region Methods

	IEnumerator StartParticles()
	{
		yield return new WaitForSeconds(delayTime);
		prtSyst.Play();
	}

	#endregion
}
