/*
 * Enlarges a scroll-list item as it nears the center point vertically, and plays a select sound
 * once each time it grows past normal size. Scale is recomputed only on frames where the item has
 * moved.
 */
using UnityEngine;

public class ScaleUIScrollItem : MonoBehaviour
{
	[HideInInspector]
	public int id;
	public GameObject invisibleSprite;
	[HideInInspector]
	public Transform centerPoint;
	public UIScrollView scroller;
	Vector3 newPosition;
	Vector3 oldPosition;
	bool playedSound;
	float distance;
	
	public float minDistToScaleFrom = 5;
	public float maximumScalingFactor = 1.6f;
	float scaleOfObj = 1.0f;
	
	void Start ()
	{
		newPosition = transform.position;
		oldPosition = newPosition;
	}
	
	void Update ()
	{
		if (ItemIsMoving ()) {
			// With minDistToScaleFrom 5, an offset of 0.1 gives 5 - 1 = 4, halved to 2 and clamped
			// to 1.6; any offset of 0.3 or more gives scale 1.
			distance = minDistToScaleFrom - 10 * Mathf.Abs (transform.position.y - centerPoint.transform.position.y);
			scaleOfObj = Mathf.Clamp ((distance / 2.0f), 1f, maximumScalingFactor);
			if (scaleOfObj > 1.0f) {
				if (!playedSound) {
					playedSound = true;
					AudioManager.instance.PlayGearSelect ();
				}
			} else {
				// Resetting the flag lets the sound play again on the next approach.
				playedSound = false;
			}		
			gameObject.transform.localScale = new Vector3 (scaleOfObj, scaleOfObj, 1);
		}
	}
	
	bool ItemIsMoving ()
	{
		newPosition = transform.position;
		if (newPosition != oldPosition) {
			oldPosition = newPosition;
			return true;
		}
		return false;
	}
}
