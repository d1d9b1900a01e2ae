using System;
using UnityEngine;

/// <summary>
/// Registers input triggered using <see cref="InputManager"/> to triggers a character state.
/// </summary>
public abstract class InputTriggeredState : StateBehaviour
{
	public Control.ActionType actionType;
	/// <summary>
	/// Subscribes once in Awake, so actionType must be set before the object wakes; later changes
	/// are not picked up.
	/// </summary>
	private void Awake()
	{
		InputManager.Instance.Subscribe(HandleInput, actionType);
	}

	/// <summary>
	/// Handles the events triggered by the input system in order to trigger a character state.
	/// </summary>
	protected abstract void HandleInput();
}
