/*
 * On click, switches the shop to categoryInt and recolors this object's ButtonGroup.
 */
using UnityEngine;

public class ShopButtonBehaviour : MonoBehaviour {
	public int categoryInt;

	void OnClick () {
		UIShopManager.Instance.ChangeCategory(categoryInt);
		GetComponent<ButtonGroup>().ChangeColors(GetComponent<ButtonGroup>());
	}
}
