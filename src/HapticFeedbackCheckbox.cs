using UnityEngine;
using Beebyte.Obfuscator;

public class HapticFeedbackCheckbox : MonoBehaviour
{
	public UIToggle toggle;

	void OnEnable()
	{
		// Only a stored stat of exactly 1 counts as enabled; any other value shows the toggle off.
		if (StatsManager.GetStat("HapticFeedbackEnabled") == 1)
		{
			toggle.value = true;
		} else {
			toggle.value = false;
		}
	}

	void OnClick()
	{
		TouchSenseManager.SetEnabled(toggle.value);
	}	
}
