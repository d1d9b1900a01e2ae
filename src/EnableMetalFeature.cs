/*
 * On start, applies showHighQuality to feature: it enables a behaviour or activates a game object,
 * and ignores any other kind of object.
 */
using UnityEngine;

public class EnableMetalFeature : MonoBehaviour {
	public Object feature;
	private bool showHighQuality;
	private AdjustQualitySettings qualitySettings;

	// Use this for initialization
	void Start () 
	{
		if (this.feature is MonoBehaviour)
		{
			(this.feature as MonoBehaviour).enabled = showHighQuality;
		}
		else if (this.feature is GameObject)
		{
			(this.feature as GameObject).SetActive(showHighQuality);
		}
	}
}
