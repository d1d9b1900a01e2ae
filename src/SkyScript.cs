/*
 * Moves this object onto the target's position every frame, after Update.
 */
using UnityEngine;

public class SkyScript : MonoBehaviour {
	
	public GameObject target;
	
	void LateUpdate () {
		transform.position = target.transform.position;
	}
}
