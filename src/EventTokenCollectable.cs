using UnityEngine;

/// <summary>
/// Event token collectable
/// </summary>
public class EventTokenCollectable : CollectableInfo
{

	/// <summary>
	/// Performs the actions when the player character picks up the event token.
	/// </summary>
	public override void DoPickup()
	{
		// Uses the base stat increment through affectedStat; only sound and particles are added
		// here.
		AudioManager.instance.PlayCollectEffect(collectSound);
		base.DoPickup();
	}
}
