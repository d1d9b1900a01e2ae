/*
 * Dissolves the object in by tweening its material's _SliceAmount from 1 to 0 over duration
 * seconds, starting on Start.
 */
using UnityEngine;

public class DissolveIn : MonoBehaviour
{
	public float duration = 2f;

	// Use this for initialization
	void Start () 
	{
		this.GetComponent<Renderer>().material.SetFloat("_SliceAmount", 1f);
		LeanTween.value(this.gameObject, ChangeVal, 1f, 0f, duration);
	}

	void ChangeVal(float newValue)
	{
		this.GetComponent<Renderer>().material.SetFloat("_SliceAmount", newValue);
	}
	void OnDisable()
	{
		// Cancelling here stops the tween from writing to the material while the object is
		// inactive.
		LeanTween.cancel(this.gameObject);
	}
}
