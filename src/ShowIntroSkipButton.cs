using UnityEngine;

public class ShowIntroSkipButton : MonoBehaviour {

	public GameObject skipButton;

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			this.ShowSkip();
		}
	}

	/// <summary>
	/// Either a tap on this object or the Escape key reveals the skip button.
	/// </summary>
	void OnClick() {
		this.ShowSkip();
	}

	void ShowSkip () {
		if (!skipButton.activeSelf) {
			skipButton.SetActive (true);
		}
	}
}
