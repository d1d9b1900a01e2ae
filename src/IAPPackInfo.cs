using UnityEngine;

/// <summary>
/// Holds the labels and icon filled in for one shop pack, keyed by ID.
/// </summary>
public class IAPPackInfo : MonoBehaviour {
	public string ID;
	public UILabel amount;
	public UILabel price;
	public UILabel currencyCode;
	public UISprite icon;
}
