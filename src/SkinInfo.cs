/*
 * Unlockable skin whose material HeroInfo.Equip applies to the hero's meshes.
 */
using UnityEngine;

public class SkinInfo : UnlockableObjectInfo
{
	public Material skinMaterial;
}
