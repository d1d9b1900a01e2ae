/*
 * Scene singleton, set in Start, that fades this object's alpha to a target over a given time with
 * NGUI's TweenAlpha.
 */
using UnityEngine;

public class TweenVignette : MonoBehaviour
{
	static TweenVignette instance;
	public UITexture vignette;
	
	public static TweenVignette Instance {
		get { return instance; }
	}
	
	void Start ()
	{
		instance = this;
	}
	
	public void TweenVignetteAlpha (float to, float time)
	{
		TweenAlpha.Begin (gameObject, time, to);
	}
}
