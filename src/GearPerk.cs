/*
 * ApplyPerk adds each serialized rewardID and dropModifier pair to the reward manager, and
 * RemovePerk removes the same pairs. Hero selection calls both as the current hero changes.
 */
using UnityEngine;
using System;
using Beebyte.Obfuscator;

public class GearPerk : MonoBehaviour
{
	public RewardMultiplierPair[] modifiers;
	
	public void ApplyPerk()
	{
		for(int i = 0; i < modifiers.Length; i++)
		{
			RewardManager.Instance.AddDropModifier(modifiers[i].rewardID,modifiers[i].dropModifier);
		}
	}
	public void RemovePerk()
	{
		for(int i = 0; i < modifiers.Length; i++)
		{
			RewardManager.Instance.RemoveDropModifier(modifiers[i].rewardID,modifiers[i].dropModifier);
		}
	}
}
	

[System.Serializable]
[Skip]
public class RewardMultiplierPair 
{
	public string rewardID;
	public float dropModifier;	
}
