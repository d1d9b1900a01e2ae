/*
 * Matches particle start size to a transform's world scale length every physics step.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
[ExecuteInEditMode]
public class ScaleParticles : MonoBehaviour {

	public ParticleSystem partSyst;
	public Transform trans;
	
	void FixedUpdate () {
		this.partSyst.startSize = trans.lossyScale.magnitude;
	}
}
