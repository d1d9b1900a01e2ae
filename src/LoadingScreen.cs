using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingScreen : MonoBehaviour {

	public bool skipUpdate = false;
	public UIProgressBar progressBar;
	public CloudInitializer cloudInitializer;

	private AsyncOperation async;

	void Start() {
		// Activation waiter starts first; it polls until LoadALevel creates the async operation.
		StartCoroutine (WaitForClientUpdate ());
		DontDestroyOnLoad (AssetBundleLoader.Instance.gameObject);
		if (!skipUpdate) {
			AssetBundleLoader.Instance.CheckForUpdate ();
		}
		StartCoroutine (LoadALevel());
	}

	IEnumerator LoadALevel() {

		if (!skipUpdate) {
			// Main scene loading waits for the asset bundle update unless skipUpdate is set.
			while (!AssetBundleLoader.Instance.Finished) {
				yield return new WaitForEndOfFrame();
			}
		}

		async = SceneManager.LoadSceneAsync ("Main");
		// Held back so WaitForClientUpdate alone decides when the scene switches.
		async.allowSceneActivation = false;

		yield return async; // Wait until the level finish loading
	}

	void OnGUI() {
		if (async != null) {
			// Unity reports load progress up to 0.9 while activation is held back.
			progressBar.value = async.progress;
		} else {
			progressBar.value = AssetBundleLoader.Instance.Progress;
		}
	}

	void HandleLogoRotationCompleted () {
		StartCoroutine (WaitForClientUpdate ());
	}

	IEnumerator WaitForClientUpdate() {
		while (async == null) {
			yield return new WaitForEndOfFrame();
		}
		async.allowSceneActivation = true;
	}
}
