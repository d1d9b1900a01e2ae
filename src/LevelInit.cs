/*
 * After a scene loads, warms up the shaders in shaderCollection and destroys the loading camera
 * once two frames have finished rendering.
 */
using UnityEngine;
using System.Collections;

public class LevelInit : MonoBehaviour {
    public GameObject loadCam;
	public ShaderVariantCollection shaderCollection;

    private void OnLevelWasLoaded(int lvl) {
		shaderCollection.WarmUp ();
        StartCoroutine (DeactivateLoadCam ());
    }


    private IEnumerator DeactivateLoadCam() {
        yield return new WaitForEndOfFrame ();
        yield return new WaitForEndOfFrame ();
        Destroy (loadCam);
    }


}
