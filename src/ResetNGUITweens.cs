/*
 * On disable, re-enables and rewinds each listed tween so it replays from its start next time.
 */
using UnityEngine;

public class ResetNGUITweens : MonoBehaviour {
    public UITweener[] tweeners;
    void OnDisable()
    {
        for (int i = 0; i < tweeners.Length; i ++) {
            tweeners[i].enabled = true;
            tweeners[i].ResetToBeginning();
        }
    }
}
