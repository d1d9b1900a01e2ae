/*
 * Each time the object is enabled, it pops from zero scale to full size with an overshooting ease.
 */
using UnityEngine;

public class TweenReward : MonoBehaviour
{
	public float tweenTime = 0.5f;
	
	void OnEnable ()
	{
		gameObject.transform.localScale = Vector3.zero;
		LeanTween.scale (gameObject, Vector3.one, tweenTime).setEase (LeanTweenType.easeOutBack);
	}
}
