/*
 * Interactable info whose stat id is the statID field.
 */
using UnityEngine;

public class RewardInfo : InteractableObjectInfo
{
	public string statID;

	public override string GetStatId ()
	{
		return statID;
	}
}
