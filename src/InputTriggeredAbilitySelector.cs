using UnityEngine;

/// <summary>
/// Input triggered ability selector.
/// </summary>
public abstract class InputTriggeredAbilitySelector : MonoBehaviour 
{
    /// <summary>
    /// The normal ability.
    /// </summary>
    public Ability normalAbility;

    /// <summary>
    /// The special ability.
    /// </summary>
    public Ability specialAbility;

    /// <summary>
    /// The other ability.
    /// </summary>
    public Ability otherAbility;

    /// <summary>
    /// The action type.
    /// </summary>
    public Control.ActionType actionType;

    /// <summary>
    /// Subscribes with the actionType as it is at Start, so subclasses set it before calling
    /// base.Start.
    /// </summary>
    public virtual void Start() 
	{
        SubscribeToInput();
    }

    public void SubscribeToInput() 
	{
        InputManager.Instance.Subscribe(Activate, actionType);
    }

    public void UnsubscribeFromInput() 
	{
        // Has to use the same actionType that was passed to Subscribe.
        InputManager.Instance.Unsubscribe(Activate, actionType);
    }

    /// <summary>
    /// Called by the input, with no check. Each subclass picks which ability runs.
    /// </summary>
    protected abstract void Activate();
}
