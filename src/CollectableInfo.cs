using System;
using UnityEngine;

/// <summary>
/// Collectable info, holds info for collectables.
/// </summary>
public class CollectableInfo : InteractableObjectInfo
{
    /// <summary>
    /// Stat name to be increased whenever the collectable is picked up.
    /// </summary>
    public string affectedStat;

    /// <summary>
    /// When this collectable is picked up, a sound is played. This is the sound played when picked up.
    /// </summary>
    public AudioClip collectSound;


	/// <summary>
	/// Type of particles emitted when this collectable is picked up.
	/// </summary>
	public ObjectMaterial.ParticleTypes particleType = ObjectMaterial.ParticleTypes.Unknown;


	/// <summary>
	/// Base pickup only emits particles; subclasses add sound and effects and call it.
	/// </summary>
	public virtual void DoPickup()
	{
		
		FXManager.Instance.EmitParticles(particleType);

	}

    /// <summary>
    /// Stats are raised before the pickup effects, so the HUD refreshes in DoPickup see the new
    /// values.
    /// </summary>
    public void PickUp()
    {
        IncrementStats();
        DoPickup();
    }

    public override string GetStatId()
    {
        return affectedStat;
    }

    public override ObjectMaterial.ParticleTypes GetParticleType()
    {
        return particleType;
    }
}
