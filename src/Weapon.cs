using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Minor ability.
/// Determines what to do when the ability is applied.
/// </summary>
public class Weapon : Ability 
{
	/// <summary>
	/// The state key.
	/// </summary>
	public string state = "CharacterRunningState";

	/// <summary>
	/// Applies the ability over the character.
	/// Plays the attack animation and sound and shows the weapon trail.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{		
		if (CharacterController.Instance.HasState("CharacterJumpDownState"))
		{
			JumpAttackCommand jumpAttackCommand = new JumpAttackCommand();
			animationManager.ExecuteCommand(jumpAttackCommand);
		}
		else
		{
			AttackCommand attackCommand = new AttackCommand();
			animationManager.ExecuteCommand(attackCommand);
		}

		HeroInfo charInfo = CharacterController.Instance.info;
		if(CharacterController.Instance.HasActive("Berserk")) {
			AudioManager.instance.PlayHeroAttack(charInfo.weaponSwingBerserkSounds);
		}
		else {
			AudioManager.instance.PlayHeroAttack(charInfo.weaponSwingSounds);
		}
		
		if(GameStateManager.Instance.State is GameRunningState)
		{
			RunQueuedCommand runQueuedCommand = new RunQueuedCommand(0f);
			animationManager.ExecuteCommand(runQueuedCommand);
		}

		// Show the sword trail.
		FXManager.Instance.ShowWeaponTrail();
		
		yield return new WaitForSeconds(duration[0]);
	}

	/// <summary>
	/// Activate the ability.
	/// </summary>
	public override void Activate(bool increaseStat = true) 
	{
		if(CharacterController.Instance.HasState(state))
		{
			base.Activate();
			
			StatsManager.IncStat("WeaponSwings", 1, true);
		}
	}
}
