/*
 * Describes an enemy: its sounds, death animation, material, particle type and the stat it
 * advances. IncrementStats raises that stat and, when an AC_-prefixed stat of the same ID exists,
 * that one too. Both calls here pass true as the third argument.
 */
using UnityEngine;

public class EnemyInfo : InteractableObjectInfo {

	public AudioClip[] deathSounds;
	public AudioClip[] attackSounds;
	public AudioClip chargeSound;
	public AudioClip weaponHitSound;
	public DeathAnimation deathAnimation = DeathAnimation.deathEnemy1;
	public string affectedStat;
	public string killRewardPool;
	public ObjectMaterial.MaterialTypes material;
	public Transform particleTarget;
    public ObjectMaterial.ParticleTypes particleType = ObjectMaterial.ParticleTypes.Unknown;

	public override string GetStatId()
	{
		return affectedStat;
	}
	
	public override void IncrementStats(int value = 1)
    {
        if (GetStatId() != string.Empty)
        {
            StatsManager.IncStat(GetStatId(), value, true);
			if(StatsManager.HasStat("AC_" + GetStatId()))
            	StatsManager.IncStat("AC_" + GetStatId(), value, true);
        }
    }

	/// <summary>
	/// Returns null for an empty array, so callers must allow for no sound. RandomAttackSound below
	/// needs at least one clip.
	/// </summary>
	public AudioClip RandomDeathSound()
	{
		if(deathSounds.Length > 0)
			return deathSounds[Random.Range(0, deathSounds.Length)];
		else
			return null;
	}

	public AudioClip RandomAttackSound()
	{
		return attackSounds[Random.Range(0, attackSounds.Length)];
	}

	public override ObjectMaterial.MaterialTypes GetMaterialType()
	{
		return material;
	}

	public override ObjectMaterial.ParticleTypes GetParticleType()
	{
		return particleType;
	}
}
