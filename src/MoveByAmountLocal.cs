/*
 * Tweens the object's local position by amount once it starts, after delay and with the chosen
 * easing, optionally ping-ponging between start and end forever.
 */
using UnityEngine;

public class MoveByAmountLocal : MonoBehaviour
{
	public Vector3 amount = Vector3.zero;

	public float delay;

	public float duration = 1f;
	
	public LeanTweenType easeType;

	public bool pingPongLoop = false;

	// Use this for initialization
	void Start ()
	{
		this.Move();
	}

	void Move()
	{
		if (this.pingPongLoop)
		{
			// The end point is fixed from the local position at Start, so later moves of the
			// object do not shift it.
			LeanTween.moveLocal(this.gameObject, this.transform.localPosition + amount, this.duration).setDelay(this.delay).setEase(this.easeType).setLoopPingPong();
		}
		else 
		{
			LeanTween.moveLocal(this.gameObject, this.transform.localPosition + amount, this.duration).setDelay(this.delay).setEase(this.easeType);
		}
	}
}
