/*
 * Opens the daily missions view on the missions panel when clicked.
 */
using UnityEngine;

public class DailyButton : MonoBehaviour 
{
	void OnClick()
	{
		MissionsPanel.Instance.ShowDaily();
	}
}
