/*
 * Projectile whose counted stat is the Inspector-set affectedStat, incremented by the base method.
 */
using UnityEngine;

public class ProjectileInfo : InteractableObjectInfo {
    
	public DeathAnimation deathAnimation = DeathAnimation.deathEnemy2;
	public AudioClip impactSound;

	public string affectedStat;
	
	public override string GetStatId()
	{
		return affectedStat;
	}
}
