/*
 * On each run, collects the Ability components on the characters holder into a map keyed by id,
 * then activates the one whose id is "Wings". Input starts it only while the character is not
 * flying and the ability is off cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WingsInputTriggered : InputTriggeredAbility 
{
	private Dictionary<string, Ability> abilityDictionary;
	private Ability[] abilities;

	/// <summary>
	/// Looks up the character's abilities and activates the wings ability.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{	
		abilityDictionary = new Dictionary<string, Ability>();
		abilities = HeroManager.Instance.charactersHolder.GetComponents<Ability>();
		
		for (int i = 0; i < abilities.Length; i++) 
		{
			// When ids repeat, the first component keeps the key and later ones are skipped, so
			// Add never throws on a duplicate.
			if (!abilityDictionary.ContainsKey(abilities[i].id)) {
				abilityDictionary.Add(abilities[i].id, abilities[i]);
			}
		}
		
		// The indexer throws KeyNotFoundException when no component has the id "Wings".
		abilityDictionary["Wings"].Activate();
		
		yield return new WaitForSeconds(duration[Level]);
		charContr.isLocked = false;
	}

	public override void Activate(bool increaseStat = true)
	{
		if (!charContr.HasState("CharacterFlyingState") && !isOnCooldown) {
			base.Activate();
		}
	}
}
