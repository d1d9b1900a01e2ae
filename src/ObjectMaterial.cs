/*
 * Groups two enums, for material kinds and particle effect kinds, and has no other members. Values
 * follow declaration order, so reordering or inserting entries changes any stored integer values.
 */
using UnityEngine;

[Beebyte.Obfuscator.Skip]
public class ObjectMaterial {
	[Beebyte.Obfuscator.Skip]
	public enum MaterialTypes
	{
		Unknown,
		Wood,
		Stone,
		Flesh,
		Metal,
		Chain,
		Leather,
		Bone
	}

	[Beebyte.Obfuscator.Skip]
	public enum ParticleTypes
	{
		RuneCollect,
		GenericEnemy,
		GenericDeath,
		KilledByProjectile,
		DefendedProjectile,
		Silverchest,
		Goldchest,
		PowerupSpecial,
		Wings,
		Magnet,
		Multiplier,
		BerserkStart,
		EnemyBlowUp,
		EnvironmentWood,
		EnvironmentStone,
		Thunder,
		Unknown,
		BerserkBreak,
		WingsEnd,
		ThunderSpark
	}
}
