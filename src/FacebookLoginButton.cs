/*
 * Login button that hides itself once Facebook reports a logged-in user: on enable, on click, or
 * through the login callback.
 */
using System.Collections;
using UnityEngine;

public class FacebookLoginButton : MonoBehaviour
{
    private bool locked = false;
    private float lockTime = 0.5f;

    private void OnClick()
    {
        if (!Facebook.Unity.FB.IsLoggedIn)
        {
            // Clicks within lockTime (0.5 s) of a login request are ignored, so one burst of taps
            // starts a single login.
            if (!locked)
            {
                StartCoroutine(LockButton());
                SocialManager.Instance.facebookManager.LogUserIn(DisableButton);
            }
        }
        else
        {
            DisableButton();
        }
        UIUtil.SetPanelActive("MessageBoxPanel", false);
    }

    private void DisableButton()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        locked = false;
        gameObject.SetActive(!Facebook.Unity.FB.IsLoggedIn);
    }

    private IEnumerator LockButton()
    {
        locked = true;
        yield return new WaitForSeconds(lockTime);
        locked = false;
    }
}
