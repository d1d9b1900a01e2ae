using UnityEngine;

/// <summary>
/// Shows on the HUD how many berserk potions the player has.
/// </summary>
public class AvailablePotionsHUD : MonoBehaviour
{
    public static AvailablePotionsHUD instance;

    public UILabel amount;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        RefreshAmount();
    }

    public void RefreshAmount()
    {
        amount.text = StatsManager.GetStat("Potions").ToString();
    }
}
