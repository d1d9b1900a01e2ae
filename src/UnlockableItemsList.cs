/// <summary>
/// The kinds of unlockable items.
/// </summary>
public static class UnlockableItemsList
{
    public enum ItemType
    {
        Hero,
        Weapon,
        Skin
    }
}
