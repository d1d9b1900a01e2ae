using UnityEngine;
using System.Collections;

/// <summary>
/// Auxiliar ability.
/// </summary>
public class Multiplier : Ability 
{
	/// <summary>
	/// Color of the multiplier. Used for particles and rimlight
	/// </summary>
	public Color color;
	
	/// <summary>
	/// The current soulstone multiplier.
	/// </summary>
	private static int multiplier = 1;

	/// <summary>
	/// Gets or sets the soulstone multiplier.
	/// </summary>
	/// <value>The soulstone multiplier.</value>
	public static int SoulStoneMultiplier 
	{
		get 
		{ 		
			// Returns the stored value only while the ability is active, and 1 otherwise.
			if (CharacterController.Instance.HasActive("Multiplier")) {
				return multiplier;
			}
			return 1;
		}
		set 
		{
			// The setter stores the value whether or not the multiplier is active. TransitionIn
			// shows it in the HUD.
			multiplier = value;
		}
	}
	
	/// <summary>
	/// The ability.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{				
		float durationTime = duration[Level] * Time.timeScale;

		FXManager.Instance.RimLightFadeIn(color);
		AudioManager.instance.PlayMultiplier();
		
		// The clock and icon take the multiplier as set before activation.
		HUDController.TriggerMultiplierClock(durationTime, multiplier);
		SetIcon(multiplier);
		
		yield return new WaitForSeconds(durationTime);
		
		FXManager.Instance.RimLightFadeOut();
		AudioManager.instance.StopMultiplier(true);
		
		
		// Goes back to 1 only when the timer runs out. An interrupted run keeps the stored value.
		multiplier = 1;
	}
	
	/// <summary>
	/// Get level from stats.
	/// </summary>
	protected override int Level 
	{
		get
		{ return StatsManager.GetStat("GemsMultiplierLevel"); }
	}
	
	/// <summary>
	/// Resets the ability and fades the rimlight off.
	/// </summary>
	public override void Reset() 
	{
		// We Reset the supers only if the game is running. Otherwise the HUD doesn't exist.
		base.Reset();
		AudioManager.instance.StopMultiplier(false);
		FXManager.Instance.RimLightFadeOut();
		
		if (GameStateManager.Instance.State is GameRunningState)
		{
			HUDController.ResetMultiplierClock();
		}
	}
	
	/// <summary>
	/// Leaves the label alone when the multiplier is 1.
	/// </summary>
	private void SetIcon(int bm)
	{
		if (bm != 1) {		
			HUDController.instance.multiplierLabel.text = bm.ToString();
		}
	}
	
	public override void Activate(bool increaseStat = true)
	{
		// Works only on the ground or in a jump.
		if(CharacterController.Instance.HasState("CharacterRunningState") || 
		   CharacterController.Instance.HasState("CharacterJumpingState") || 
		   CharacterController.Instance.HasState("CharacterJumpDownState"))
		{
			if (increaseStat == true) {
				StatsManager.IncStat("PowerupsCollected", 1, true);
				StatsManager.IncStat("AC_PowerupsCollected", 1, true);
			}
			CharacterController.Instance.CancelLeftSidePowerUps();			
			base.Activate();
		}
	}
}
