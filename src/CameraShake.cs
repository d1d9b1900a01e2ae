/*
 * While shakeDuration is positive, jitters camTransform around the local position it had when
 * enabled and counts the duration down by deltaTime times decreaseFactor; at zero it pins the
 * transform back to that position. Example: duration 1 with factor 2 shakes for half a second.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	public float shakeDuration = 0f;
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;

	private Vector3 originalPos;

	void Awake()
	{
		if (camTransform == null) {
			camTransform = GetComponent(typeof(Transform)) as Transform;
		}
	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	public void ResetShake(){
		shakeDuration = 0;
	}
	void Update ()
	{

		if (shakeDuration > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			
			shakeDuration -= Time.deltaTime * decreaseFactor;

		} else {
			shakeDuration = 0f;
			camTransform.localPosition = originalPos;
		}
	}

}
