using System.Linq;
using UnityEngine;

/// <summary>
/// The heroes screen; purchases refresh its currency label. Its weapon and skin lists offer the gear
/// of the hero in view only (the menu's swipes, which change him, are off while the screen is open).
/// </summary>
public class CharacterSelPanel : MonoBehaviour
{
    private static CharacterSelPanel instance;

    public static CharacterSelPanel Instance
    {
        get { return instance; }
    }

    public RefreshAmountOnEnable amountLabel;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        ShowGear();
    }

    /// <summary>
    /// Shows the list entries of the hero in view's own weapons and skins and hides the others.
    /// </summary>
    void ShowGear()
    {
        string hero = HeroSelection.Instance.current.DisplayName;
        UnlockableObjectInfo[] own = WeaponManager.Instance.GetInfosByOwnerID(hero).Concat(ShieldManager.Instance.GetInfosByOwnerID(hero)).ToArray();
        foreach (UnlockInfo entry in GetComponentsInChildren<UnlockInfo>(true))
            entry.gameObject.SetActive(own.Contains(entry.item));
    }
}
