/*
 * On enable, tweens this object's alpha to zero over tweenTime using tweenType easing, then
 * destroys the object.
 */
using UnityEngine;

public class FadeFromBlack : MonoBehaviour {
	public LeanTweenType tweenType;
	public float tweenTime = 2;

	void OnEnable(){
		LeanTween.alpha(gameObject, 0, tweenTime).setEase(tweenType).setOnComplete(SelfDestruct);
	}
	public void SelfDestruct(){
		Destroy(gameObject);
	}
}
