using UnityEngine;

/// <summary>
/// Input triggered ability.
/// </summary>
[Beebyte.Obfuscator.Skip]
public abstract class InputTriggeredAbility : Ability 
{
	/// <summary>
	/// The action type.
	/// </summary>
	public Control.ActionType actionType;

	/// <summary>
	/// Start this instance, subscribing to input actions.
	/// </summary>
	protected override void Start() 
	{
		// Base setup runs first, then the input subscription, so a subclass has to set actionType
		// before calling this.
		base.Start();
		SubscribeToInput();
	}

	/// <summary>
	/// Subscribes to input.
	/// </summary>
	public void SubscribeToInput() 
	{
		// ActivateFromInput calls Activate with its default argument. Unsubscribe has to use the
		// same actionType, or the handler stays registered.
		InputManager.Instance.Subscribe(ActivateFromInput, actionType);
	}

	/// <summary>
	/// Unsubscribes from input.
	/// </summary>
	public void UnsubscribeFromInput() 
	{
		InputManager.Instance.Unsubscribe(ActivateFromInput, actionType);
	}

	// One method for both, so Unsubscribe removes what Subscribe added.
	private void ActivateFromInput() { Activate(); }
}
