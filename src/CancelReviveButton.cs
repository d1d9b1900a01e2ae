/*
 * On click, cancels the pending revive through RevivePanel's static method.
 */
using UnityEngine;

public class CancelReviveButton : MonoBehaviour 
{
    void OnClick()
	{
        RevivePanel.CancelRevive();
	}
}
