using UnityEngine;

/// <summary>
/// An entry of a weapon or skin on the heroes screen: a successful purchase of a locked item
/// equips it on the current hero; an owned item is only made current and equipped.
/// </summary>
public class UnlockInfo : MonoBehaviour
{
    public UnlockableObjectInfo item;

    public void ButtonClicked()
    {
        // If the purchase fails, nothing changes.
        if (item.IsLocked && !ShopManager.Instance.PurchaseItemSuccessful(item.sid))
            return;
        item.SetAsCurrentlyUsed();
        HeroSelection.Instance.current.Equip(item);
    }
}
