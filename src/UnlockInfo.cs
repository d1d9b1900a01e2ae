using UnityEngine;

/// <summary>
/// Buy box of a weapon or skin on the heroes screen: a successful purchase equips the item on the
/// current hero and closes the box.
/// </summary>
public class UnlockInfo : MonoBehaviour
{
    public UnlockableObjectInfo item;

    public void ButtonClicked()
    {
        // If the purchase fails, nothing changes and the box stays open.
        if (ShopManager.Instance.PurchaseItemSuccessful(item.sid))
        {
            item.SetAsCurrentlyUsed();
            HeroSelection.Instance.current.Equip(item);
            gameObject.SetActive(false);
        }
    }
}
