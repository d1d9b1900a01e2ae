
/// <summary>
/// Weapon unlockable manager; Instance is set only after base.Awake finishes, and the last Awake to
/// run wins.
/// </summary>
public class WeaponManager : UnlockableItemsManager
{
    private static WeaponManager instance;

    public static WeaponManager Instance
    {
        get
        {
            return instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        instance = this;
    }
}
