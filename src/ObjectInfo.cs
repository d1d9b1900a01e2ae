/*
 * Base for object descriptors, with death animation names, a pooled flag and a renderer found
 * among the children on Awake. The material and particle getters return Unknown unless a subclass
 * overrides them.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    [Beebyte.Obfuscator.Skip]
    public enum DeathAnimation
    {
        deathFrontalImpact1,
        deathFrontalImpact2,
        deathEnemy1,
        deathEnemy2,
        deathEnemy3,
        deathFall,
    }

    public bool isPooled;

    public Renderer objRenderer;
    
	void Awake()
    {
        objRenderer = GetComponentInChildren<Renderer>();
    }

    public virtual ObjectMaterial.MaterialTypes GetMaterialType()
    {
		return ObjectMaterial.MaterialTypes.Unknown;
    }

	public virtual ObjectMaterial.ParticleTypes GetParticleType()
	{
		return ObjectMaterial.ParticleTypes.Unknown;
	}
}
