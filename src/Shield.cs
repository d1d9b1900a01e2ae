using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Minor ability.
/// Plays the defend animation when the ability is applied.
/// </summary>
public class Shield : Ability 
{
	/// <summary>
	/// The state key.
	/// </summary>
	public string state = "CharacterRunningState";

	/// <summary>
	/// Applies the ability over the character.
	/// Plays the defend animation and queues the run animation.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{
		// While jumping down the defend command gets a 0.25 argument. Otherwise it gets 0.
		if (CharacterController.Instance.HasState("CharacterJumpDownState"))
		{
			DefendCommand defendCommand = new DefendCommand(0.25f);
			animationManager.ExecuteCommand(defendCommand);
		}
		else
		{
			DefendCommand defendCommand = new DefendCommand(0f);
			animationManager.ExecuteCommand(defendCommand);
		}

		// The run animation is only queued while the game is running.
		if(GameStateManager.Instance.State is GameRunningState)
		{
			RunQueuedCommand runQueuedCommand = new RunQueuedCommand(0.3f);
			animationManager.ExecuteCommand(runQueuedCommand);
		}

		// Always uses the first duration entry, whatever the level.
		yield return new WaitForSeconds(duration[0]);
	}

	/// <summary>
	/// Activate the ability.
	/// </summary>
	public override void Activate(bool increaseStat = true) 
	{
		// Works only while the character is in the state set in state.
		if(CharacterController.Instance.HasState(state))
		{
			base.Activate(true);
		}
	}
}
