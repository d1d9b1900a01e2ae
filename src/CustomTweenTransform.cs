/*
 * On every enable, snaps the target to its hidden position or initial scale, then after delay
 * tweens it to the shown one with showEase. On disable it snaps back, so the next enable replays
 * the same tween. tweenType picks position or scale, never both.
 */
using UnityEngine;

public class CustomTweenTransform : MonoBehaviour
{
	#region Attributes

	public enum TweenType
	{
		position,
		scale
	}

	public GameObject tweenedObject;
	public Vector3 hidePosition;
	public Vector3 showPosition;
	public float delay;
	public float tweenTime = 1f;
	public TweenType tweenType;
	public LeanTweenType showEase = LeanTweenType.easeOutBack;

	public Vector3 initialScale = Vector3.zero;
	public Vector3 showScale = Vector3.one;

	#endregion

	#region MonoBehaviours

	private void OnEnable()
	{
		if (tweenType == TweenType.position)
		{
			tweenedObject.transform.localPosition = hidePosition;
			LeanTween.moveLocal(tweenedObject, showPosition, tweenTime).setDelay(delay).setEase(showEase);
		}
		else if (tweenType == TweenType.scale)
		{
			tweenedObject.transform.localScale = initialScale;
			LeanTween.scale(tweenedObject, showScale, tweenTime).setDelay(delay).setEase(showEase);
		}
	}

	public void OnDisable()
	{
		if (tweenType == TweenType.position)
		{
			tweenedObject.transform.localPosition = hidePosition;
		}
		else if (tweenType == TweenType.scale)
		{
			tweenedObject.transform.localScale = initialScale;
		}
	}

	#endregion
}
