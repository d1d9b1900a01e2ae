/*
 * On click, stores the attached toggle's value as the rate-prompt opt-out; without a toggle, false
 * is sent.
 */
using UnityEngine;

public class DontShowAppRateAgain : MonoBehaviour 
{
    bool toggleValue;

	void OnClick () 
    {
	    if(gameObject.GetComponent<UIToggle>() != null)
        {
            toggleValue = gameObject.GetComponent<UIToggle>().value;
        }

        RateAppManager.Instance.DontBotherAgain(toggleValue);
	}
}
