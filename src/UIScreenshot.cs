/*
 * Freezes a blurred frame behind the UI. ActivateScreenshot renders the main camera into a render
 * texture with blur on; at the end of that frame it detaches the texture and turns the camera off,
 * leaving the frame shown on rndr. DeactivateScreenshot re-enables the camera and hides the
 * holder.
 */
using UnityEngine;
using System.Collections;

public class UIScreenshot : MonoBehaviour {

	public static UIScreenshot instance;

	public MonoBehaviour blurComp;
	public GameObject RenderHolder;
	public GameObject renderTextureObj;
	public Renderer rndr;
	
	private Camera mainCam;
	private RenderTexture rt;
	private RenderTextureFormat format;



	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		mainCam = Camera.main;
		float ss_width = Screen.width;
		float ss_height = Screen.height;
		float ss_aspectRatio = ss_width / ss_height;
			// Sized to the screen aspect: at 1920×1080 the quad is about 3641 by 2048.
			renderTextureObj.transform.localScale = new Vector3(2048f * ss_aspectRatio , 2048f, 1);
		format = RenderTextureFormat.RGB565;
		// Half resolution with a 16-bit depth buffer, e.g. 960×540 on a 1920×1080 screen.
		rt = new RenderTexture (Screen.width / 2, Screen.height / 2, 16, format);		
		rt.Create ();
	
		rndr.material.mainTexture = rt;
	}

	void OnDestroy ()
	{
		Destroy (rt);
	}

	void OnApplicationFocus (bool focusStatus)
	{
		if (focusStatus) {
			if (RenderHolder.activeSelf) {
				// On regaining focus while the screenshot is shown, the texture is recreated and
				// captured again once the frame ends.
				StartCoroutine(CreateAndActivateScreenshot());
			}
			
		}
	}

	IEnumerator CreateAndActivateScreenshot ()
	{
		rt.Create ();
		yield return new WaitForEndOfFrame();
		ActivateScreenshot (); 
	}




	public void ActivateScreenshot ()
	{
		mainCam.enabled = true;
		mainCam.targetTexture = rt;
	
		blurComp.enabled = true;
		RenderHolder.SetActive(true);
		StartCoroutine (DiscardTargetTexture ());
	}


	public void DeactivateScreenshot ()
	{
		if(mainCam != null){
			mainCam.enabled = true;
		}
		RenderHolder.SetActive(false);
		// Enables the camera again after 0.1 seconds, so a capture still finishing cannot leave it
		// turned off.
		StartCoroutine(DoubleCheckCam());
	}
	
	IEnumerator DoubleCheckCam()
	{
		yield return new WaitForSeconds(0.1f);
		mainCam.enabled = true;
	}
	
	IEnumerator DiscardTargetTexture ()
	{
		yield return new WaitForEndOfFrame ();
		blurComp.enabled = false;
				mainCam.targetTexture = null; //"Discard" the rendertexture						

		mainCam.enabled = false;
	}
}
