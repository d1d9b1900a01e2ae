/*
 * Plays the collect sound, refreshes the HUD potion count, then emits the base particles.
 */
using UnityEngine;

public class BeserkPotionCollectable : CollectableInfo
{
    public override void DoPickup()
    {
        AudioManager.instance.PlayCollectEffect(collectSound);
        AvailablePotionsHUD.instance.RefreshAmount();
        base.DoPickup();
    }
}
