using UnityEngine;

/// <summary>
/// Buy box of a weapon or skin on the heroes screen: a successful purchase equips the item on the
/// current hero and closes the box; an owned item is only made current and equipped.
/// </summary>
public class UnlockInfo : MonoBehaviour
{
    public UnlockableObjectInfo item;

    public void ButtonClicked()
    {
        bool locked = item.IsLocked;
        // If the purchase fails, nothing changes and the box stays open.
        if (locked && !ShopManager.Instance.PurchaseItemSuccessful(item.sid))
            return;
        item.SetAsCurrentlyUsed();
        HeroSelection.Instance.current.Equip(item);
        if (locked)
            gameObject.SetActive(false);
    }
}
