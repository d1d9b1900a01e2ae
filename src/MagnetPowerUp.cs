/*
 * Plays the sound, activates the Magnet ability, then emits base particles.
 */
using UnityEngine;

public class MagnetPowerUp : CollectableInfo
{
	public override void DoPickup()
	{
		AudioManager.instance.PlayCollectEffect (collectSound);
        CharacterController.Instance.ActivateAbility("Magnet");
		base.DoPickup();
	}
}
