/// <summary>
/// Plays the sound, activates the Wings ability, then emits base particles.
/// </summary>
public class FlyPowerUp : CollectableInfo
{
	public override void DoPickup()
	{
		AudioManager.instance.PlayCollectEffect (collectSound);
        CharacterController.Instance.ActivateAbility("Wings");
		base.DoPickup();
	}
}
