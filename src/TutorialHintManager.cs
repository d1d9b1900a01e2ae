/*
 * Singleton registry of tutorial hints keyed by hint ID. TutorialPanel subscribes and unsubscribes
 * its child hints, and callers activate one by ID. Activating shows and animates the hint, with
 * extra actions for two IDs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialHintManager : MonoBehaviour
{
	static TutorialHintManager instance;
	public string[] congratulatingMessages;
	int counter;
	Dictionary<string, Hint> hintsDictionary;
	public UIPanel tutorialPanel;
	List<string> mapsAlreadySeen = new List<string>();
	

	public static TutorialHintManager Instance {
		get {
			return instance;
		}
	}
	
	void Awake ()
	{
		instance = this;
		hintsDictionary = new Dictionary<string, Hint> ();
	}
	
	public void SetTutorialHintActive (string hintID, bool value)
	{
		// Only the true case does anything; passing false leaves the hint as it is. An
		// unregistered hintID throws from the dictionary lookup.
		switch (value) {
		case true:
			hintsDictionary [hintID].gameObject.SetActive (true);
			if (hintID.Equals ("DoubleTap")) {
				UIUtil.SetPanelActive ("SafeguardPopup", true);
			}
			// The congratulation plays once per map, and counter takes the messages in order, one
			// per new map, so congratulatingMessages needs as many entries as maps congratulated.
			if (hintID.Equals("CongratulatingPlayer") && !mapsAlreadySeen.Contains(ChunkManager.Instance.CurrentMapDebugText))
			{
				AudioManager.instance.PlayCheer();
				ShowRewardLabel.Instance.ShowCongratulationsReward(Localization.Get(congratulatingMessages[counter]));
				counter++;
				mapsAlreadySeen.Add(ChunkManager.Instance.CurrentMapDebugText);
			}
			hintsDictionary [hintID].Animate ();
			break;
		}
	}
	
	public void Subscribe (Hint hint)
	{
		// A duplicate ID keeps the first hint registered.
		if (!hintsDictionary.ContainsKey (hint.hintID)) {
			hintsDictionary.Add (hint.hintID, hint);
		}
	}
	
	public void Unsubscribe (Hint hint)
	{
		if (hintsDictionary.ContainsKey (hint.hintID)) {
			hintsDictionary.Remove (hint.hintID);
		}
	}
	
	public void StopHints ()
	{
		UIUtil.SetPanelActive ("TutorialPanel", false);
	}
	
	public void ResetHints ()
	{
		UIUtil.SetPanelActive ("TutorialPanel", true);
	}
}
