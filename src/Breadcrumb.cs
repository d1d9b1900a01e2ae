/// <summary>
/// New-item marker for one promoted item, with where the item sits in the shop.
/// </summary>
public class Breadcrumb
{
    public string itemID;
    public string category;
    public string subcategory;
    public string promoType;

    public Breadcrumb(string itemID, string category, string subcategory, string promoType)
    {
        this.itemID = itemID;
        this.category = category;
        this.subcategory = subcategory;
        this.promoType = promoType;
    }
}
