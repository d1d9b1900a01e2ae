/*
 * Shows a stat's value in a label, setting it at once on enable and, on Refresh, counting from the
 * shown number to the current stat.
 */
using UnityEngine;

public class RefreshAmountOnEnable : MonoBehaviour
{
	public UILabel amount;
	public float coinCountDownTime = 2.0f;
	public string stat = "Soulgems";
	
	void OnEnable ()
	{
		amount.text = StatsManager.GetStat (stat).ToString ();
	}
	
	public void Refresh ()
	{
		float number;
		// If the label text is not a number, TryParse leaves number at 0, so the count starts from
		// 0.
		float.TryParse (amount.text, out number);
		LeanTween.value (gameObject, UpdateNewCoinValue, number, StatsManager.GetStat (stat), coinCountDownTime).setEase (LeanTweenType.easeOutCirc);
	}
	
	public void UpdateNewCoinValue (float val)
	{
		amount.text = ((int)val).ToString ();
	}
}
