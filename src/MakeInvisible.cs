/*
 * Shrinks all children to a tenth of their size over half a second, or grows them back to full
 * scale over 1.5 seconds with an elastic ease.
 */
using UnityEngine;

public class MakeInvisible : MonoBehaviour
{	
	public void MakeInv()
	{
		foreach(Transform child in transform)
		{
			LeanTween.init(4000);
			LeanTween.scale(child.gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.5f).setEase(LeanTweenType.easeInSine);
		}
	}

	public void MakeVisible()
	{
		foreach(Transform child in transform)
		{
			LeanTween.init(4000);
			LeanTween.scale(child.gameObject, new Vector3(1f, 1f, 1f), 1.5f).setEase(LeanTweenType.easeOutElastic);	
		}
	}	
}
