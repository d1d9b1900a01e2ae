/*
 * On click, opens the shop panel, or closes the message box if the shop is already active, then
 * selects shop category 2.
 */
using UnityEngine;

public class GoToShop : MonoBehaviour
{
	void OnClick ()
	{
		if (!UIUtil.Instance.uiManager.gameObject.activeInHierarchy) {
			UIUtil.DisableCurrentPanel ();
			UIUtil.SetPanelActive ("ShopPanel", true);
		} else {
			UIUtil.Instance.messageBoxPanel.HideMessageBox ();
		}
		UIShopManager.Instance.ChangeCategory (2);
	}
}
