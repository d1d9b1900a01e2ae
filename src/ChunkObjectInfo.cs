/*
 * Static chunk object with a per-instance material, particle type, death animation and
 * ground-or-air layer. The two overrides return the set values instead of ObjectInfo's Unknown.
 */
using UnityEngine;

public class ChunkObjectInfo : StaticObjectInfo {

	public enum ObjectLayer
	{
		Ground = 0,
		Air = 1
	}
	
	public DeathAnimation deathAnimation;
	public ObjectMaterial.MaterialTypes material;
    public ObjectMaterial.ParticleTypes particleType = ObjectMaterial.ParticleTypes.Unknown;
	public ObjectLayer layer;
    public bool canBeSecret;

	public override ObjectMaterial.MaterialTypes GetMaterialType()
	{
		return material;
	}

	public override ObjectMaterial.ParticleTypes GetParticleType()
	{
		return particleType;
	}
}
