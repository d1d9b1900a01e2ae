using UnityEngine;
using System.Collections;

/// <summary>
/// Auxiliar ability.
/// </summary>
public class Magnet : Ability 
{
    /// <summary>
    /// The magneto's trigger collider
    /// </summary>
    public SphereCollider magnetoSphere;
	
	/// <summary>
	/// Component reference for collecting behaviour.
	/// </summary>
	public MagnetBehaviour magnetScript;
	
	/// <summary>
	/// Color of the magnet. Used for particles and rimlight
	/// </summary>
	public Color color;
	
	/// <summary>
	/// Enables the magnet.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{						
		// Time scale adjusted duration. The wait and the HUD clock use the same value.
		float durationTime = duration[Level] * Time.timeScale;
		
		AudioManager.instance.PlayMagnet();
		FXManager.Instance.RimLightFadeIn(color);
		// The trigger sphere is what lets MagnetBehaviour collect coins, so it is only on for the
		// duration.
		magnetoSphere.enabled = true;
		HUDController.TriggerMagnetClock(durationTime);
		yield return new WaitForSeconds(durationTime);
		
		// Items are cleared before the sphere is turned off, so coins already pulled stop moving.
		magnetScript.ClearItems();
		FXManager.Instance.RimLightFadeOut();

		AudioManager.instance.StopMagnet(true);
		magnetoSphere.enabled = false;
	}
	
	/// <summary>
	/// Get level from stats.
	/// </summary>
	protected override int Level 
	{
		// The magnet level indexes duration.
		get
		{ return StatsManager.GetStat("MagnetLevel"); }
	}
	
	/// <summary>
	/// Resets the ability. Clears de list, disable the magneto's sphere and fades the rimlight off.
	/// </summary>	
	public override void Reset() 
	{
		base.Reset();
		magnetScript.ClearItems();
		magnetoSphere.enabled = false;
		FXManager.Instance.RimLightFadeOut();
		AudioManager.instance.StopMagnet(false);
		
		if (GameStateManager.Instance.State is GameRunningState)
		{		
			// The HUD clock only exists while the game is running.
			HUDController.ResetMagnetClock();
		}
	}
	
	/// <summary>
	/// Activate the ability.
	/// </summary>
	public override void Activate(bool increaseStat = true)
	{
		// Works only on the ground or in a jump, never while flying.
		if(CharacterController.Instance.HasState("CharacterRunningState") || 
			CharacterController.Instance.HasState("CharacterJumpingState") || 
			CharacterController.Instance.HasState("CharacterJumpDownState"))
		{
			// Cancels other left side power ups first so only one of them runs.
			CharacterController.Instance.CancelLeftSidePowerUps();
			// Stats only count when increaseStat is true. base.Activate runs either way.
			if (increaseStat == true) {
				StatsManager.IncStat("PowerupsCollected", 1, true);
				StatsManager.IncStat("AC_PowerupsCollected", 1, true);
			}
			base.Activate();
		}
	}
}
