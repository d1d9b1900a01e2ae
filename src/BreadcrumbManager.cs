using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// New-item markers keyed by item id: PromotionManager adds one per promoted item, the shop removes
/// it once the item is bought, and the main menu shows its promotion marker while any is left.
/// </summary>
public class BreadcrumbManager
{
    private static BreadcrumbManager instance;
    public Dictionary<string, Breadcrumb> breadcrumbDictionary = new Dictionary<string, Breadcrumb>();

    /// <summary>
    /// Made on first use, so PromotionManager can fill it from its Awake.
    /// </summary>
    public static BreadcrumbManager Instance
    {
        get
        {
            if (instance == null)
                instance = new BreadcrumbManager();
            return instance;
        }
    }

    public void Refresh()
    {
        GameObject marker = MainMenuTweening.instance.promotionSprite;
        if (marker != null)
            marker.SetActive(breadcrumbDictionary.Count > 0);
    }

    public void RemoveBreadcrumb(string itemID)
    {
        breadcrumbDictionary.Remove(itemID);
    }
}
