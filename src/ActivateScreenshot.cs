/*
 * While enabled, turns on the audio filters and the blurred screenshot through the UIScreenshot
 * singleton, which is fetched on first enable; disabling turns both off.
 */
using UnityEngine;

public class ActivateScreenshot : MonoBehaviour
{

		UIScreenshot screenshotScript;


		

		void OnEnable ()
		{
				if (screenshotScript == null) {
						screenshotScript = UIScreenshot.instance;
				}
				AudioManager.instance.EnableFilters();
				screenshotScript.ActivateScreenshot ();
		}

		void OnDisable ()
		{
				AudioManager.instance.DisableFilters();
				screenshotScript.DeactivateScreenshot ();
		}
}
