/*
 * Timeout watchdog for a loading panel. Each time the object is enabled it starts a coroutine; if
 * the object is not disabled within timeUntilReaction seconds, it shows an error box and hides the
 * "GenericLoading" panel.
 */
using UnityEngine;
using System.Collections;

public class GenericLoadingBehaviour : MonoBehaviour {
    private static string went_wrong_msg = "SOMETHING_WENT_WRONG";
    private static string oups_msg = "OUPS_KEY";

    public float timeUntilReaction = 10f;

    /// <summary>
    /// Holds the exact coroutine instance so OnDisable stops that one and not another.
    /// </summary>
    private IEnumerator bypassWaitCo;

    void OnEnable() {
        bypassWaitCo = BypassWait();
        StartCoroutine(bypassWaitCo);
    }

    void OnDisable() {
        StopCoroutine(bypassWaitCo);
    }

    IEnumerator BypassWait() {
        // WaitForSeconds uses scaled time, so a reduced Time.timeScale stretches the timeout.
        yield return new WaitForSeconds(timeUntilReaction);
        
        UIUtil.ShowMessageBox(Localization.Get(oups_msg), Localization.Get(went_wrong_msg), 
            MessageBox.MessageBoxButton.okButton,
            null,
            null
        );
        UIUtil.SetPanelActive("GenericLoading", false);
    }
}
