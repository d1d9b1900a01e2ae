/*
 * Sets the global soul stone multiplier to this pickup's value, activates the Multiplier ability,
 * then emits base particles.
 */
using UnityEngine;

public class CoinMultiplierPowerUp : CollectableInfo
{
    public int multiplier = 2;

	public override void DoPickup()
	{
		AudioManager.instance.PlayCollectEffect (collectSound);
        Multiplier.SoulStoneMultiplier = multiplier;
        CharacterController.Instance.ActivateAbility("Multiplier");
        base.DoPickup();
	}
}
