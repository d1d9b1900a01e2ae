/*
 * Each frame turns this object toward cameraToLookAt, then rotates it by offsetVector, which is
 * 270 degrees about x by default.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour{
	
	public Transform cameraToLookAt;
	public Vector3 offsetVector = new Vector3(270f, 0, 0f);

	void Update ()
	{
		Vector3 v = cameraToLookAt.position - transform.position;
		v.x = v.z = v.y= 0.0f;
		transform.LookAt( cameraToLookAt.position - v); 
		transform.Rotate(offsetVector);
	}
}
