using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the current promotion image into an NGUI texture, showing a loading gizmo until the
/// request finishes.
/// </summary>
public class ImageFetcher : MonoBehaviour {

	public UITexture uiImage;
	public GameObject loadingGizmo;

	string url;
	
	Coroutine downlaodCoroutine;

	// Use this for initialization
	void OnEnable () 
	{
		NGUITools.SetActive(loadingGizmo, true);
		NGUITools.SetActive(uiImage.gameObject, false);
		// Reads the URL each time the object is enabled, so a change of promotion is picked up on
		// the next show.
		url = PromotionManager.Instance.PromotionToDisplay.imageUrl;

		downlaodCoroutine = StartCoroutine(DownloadImage());
	}
	
	void OnDisable()
	{
		StopCoroutine(downlaodCoroutine);
	}

	IEnumerator DownloadImage() {
		WWW www = new WWW(url);
		yield return www;  
		
		// On a download error the object is deactivated and the image is left unset.
		if (www.error != null)
        {
            gameObject.SetActive(false);
            yield break;
        }
        
		NGUITools.SetActive(loadingGizmo, false);
		NGUITools.SetActive(uiImage.gameObject, true);
		uiImage.mainTexture = www.texture;
		
		yield break;
	}

}
