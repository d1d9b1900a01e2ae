/*
 * On enable, registers each child Hint with the manager and hides it; on disable, unregisters the
 * hints found at enable.
 */
using UnityEngine;

public class TutorialPanel : MonoBehaviour
{
	Hint[] hints;
	
	void OnEnable ()
	{
		hints = GetComponentsInChildren<Hint> ();
		for (int i = 0; i < hints.Length; i++) {
			TutorialHintManager.Instance.Subscribe (hints [i]);
			hints [i].Hide ();
		}
	}
	
	void OnDisable ()
	{
		for (int i = 0; i < hints.Length; i++) {
			TutorialHintManager.Instance.Unsubscribe (hints [i]);
		}
	}
}
