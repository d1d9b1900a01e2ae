using UnityEngine;

/// <summary>
/// Picks the ability that matches the character's current state.
/// </summary>
public class StateInputTriggeredAbilitySelector : InputTriggeredAbilitySelector 
{
	/// <summary>
	/// The state key.
	/// </summary>
	public string normalStateKey;
	
	/// <summary>
	/// The state key.
	/// </summary>
	public string specialStateKey;
	
	/// <summary>
	/// Activate the configured state, depending on the head level.
	/// </summary>
	protected override void Activate() 
	{
		// The normal state is checked first. If neither state matches, nothing runs.
		if (CharacterController.Instance.HasState(normalStateKey)) 
		{
			normalAbility.Activate(true);
		} 
		else if (CharacterController.Instance.HasState(specialStateKey)) 
		{
			specialAbility.Activate(true);
		}
	}
}
