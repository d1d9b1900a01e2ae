using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Major ability with a one-time use cooldown.
/// </summary>
public class Berserk : InputTriggeredAbility 
{
	/// <summary>
	/// Default berserk scale.
	/// </summary>
	private const float DEFAULT_SCALE = 1.2f;
		
	/// <summary>
	/// Berserked Target.
	/// </summary>
	private GameObject berserkedTarget = null;
	
	/// <summary>
	/// Weapon trail color while soulstring is active.
	/// </summary>
	public Color berserkedWeaponTrailColor;
	
	/// <summary>
	/// The berserk scale.
	/// </summary>
	public Vector3 scaleBerserked = Vector3.one * DEFAULT_SCALE;
	
	/// <summary>
	/// The normal scale.
	/// </summary>
	public Vector3 scaleNormal = Vector3.one;
	/// <summary>
	/// The left and right side colliders.
	/// </summary>
	public SideCollider leftSideCollider;
	
	/// <summary>
	/// The left and right side colliders.
	/// </summary>
	public SideCollider rightSideCollider;
	
	/// <summary>
	/// The berserk asset.
	/// </summary>
	public GameObject berserkFX;
	
	/// <summary>
	/// The berserk particle color.
	/// </summary>
	public Color color;
	
	/// <summary>
	/// The time the ability takes before fadeout
	/// </summary>
	public float fatigueTime = 0.667f;
	
	/// <summary>
	/// The state of the active power.
	/// </summary>
	private bool _prevUseAlternateInput;
	
	/// <summary>
	/// Get level from stats.
	/// </summary>
	protected override int Level 
	{
		// The potion level indexes duration, so it must stay below the length of the duration
		// array.
		get
		{ return StatsManager.GetStat("PotionLevel"); }
	}
	
	/// <summary>
	/// Start this instance, looking for scripts and setting some variables.
	/// </summary>
	protected override void Start() 
	{
		// Set before base.Start so the input subscription uses the double tap action.
		actionType = Control.ActionType.DoubleTap;
		base.Start();
	}
	
	/// <summary>
	/// Applies the ability over the character.
	/// Sets the colliders.
	/// Starts the FXs.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{				
		// Scales the duration by the time scale, so at a time scale of 2 a 5 second duration waits
		// 10 seconds of scaled time. The real time stays the same.
		float durationTime = duration[Level] * Time.timeScale;

		// The side colliders stop bouncing while berserk is active. Reset and End turn them back
		// on.
		leftSideCollider.BounceEnabled = false;
		rightSideCollider.BounceEnabled = false;		

		// The effect takes the unscaled duration, while the wait and the clock use the scaled one.
		FXManager.Instance.StartBerserkFX(berserkedTarget, scaleBerserked, duration[Level], color);
		AudioManager.instance.PlayBerserk();
		StartBerserkCommand startBerserkCommand = new StartBerserkCommand();
		animationManager.ExecuteCommand(startBerserkCommand);
		
		// The potion count was already lowered in Activate, so the HUD refresh shows the new
		// amount.
		AvailablePotionsHUD.instance.RefreshAmount();
		// The berserk timer reuses the shield clock in the HUD.
		HUDController.TriggerShieldClock(durationTime);
		yield return new WaitForSeconds(durationTime);
		// This cooldown display shows after the full duration. End triggers it again after an
		// interrupt.
		HUDController.TriggerPowerUpCooldown(cooldown);
		
		FXManager.Instance.StopBerserkFX(berserkedTarget, Vector3.one);
		AudioManager.instance.StopBerserk(false);
	}
	
	/// <summary>
	/// Resets the ability, re-enabling the side colliders and stopping the berserk effects.
	/// </summary>
	public override void Reset() 
	{
		leftSideCollider.BounceEnabled = true;
		rightSideCollider.BounceEnabled = true;
		
		base.Reset();		
		ForwardMovement.Instance.ResetSpeed();
		AudioManager.instance.StopBerserk(false);
		// The target is only assigned here. TransitionIn and End use it, so Reset has to run
		// before the first activation.
		berserkedTarget = charContr.info.gameObject;

		// The HUD clock is only reset while the game is running.
		if(GameStateManager.Instance.State is GameRunningState)
		{
			HUDController.ResetShieldClock();
		}		
		
		FXManager.Instance.StopBerserkFX(berserkedTarget, Vector3.one);
	}
	
	/// <summary>
	/// Activate the ability.
	/// </summary>
	public override void Activate(bool increaseStat = true)
	{
		// Activation needs all of these: running state, no cooldown, at least one potion and a
		// running game.
		if (charContr.HasState("CharacterRunningState")
			&& !isOnCooldown
			&& StatsManager.GetStat("Potions") > 0
			&& GameStateManager.Instance.State is GameRunningState
			)
		{
			// The potion is spent before base.Activate, so the HUD refresh in TransitionIn sees
			// the new count.
			StatsManager.IncStat("Potions", -1, false);
			StatsManager.IncStat("PotionsUsed", 1, true);
			StatsManager.IncStat("AC_PotionsUsed", 1, true);
			
			// Right side power ups are cancelled so they cannot overlap with berserk.
			charContr.CancelRightSidePowerUps();	
			base.Activate(true);			
		}
	}
	
	/// <summary>
	/// Interrupts the current.
	/// </summary>
	public void Interrupt()
	{
		// Stops TransitionIn, so its own fade out never runs and End takes over the cleanup.
		StopAllCoroutines();
		StartCoroutine(End());
	}
	
	/// <summary>
	/// What to do when the ability is finished.
	/// </summary>
	IEnumerator End() 
	{
		charContr.BreakObjectsInFront();
		FXManager.Instance.StopBerserkFX(berserkedTarget, Vector3.one);
		// The hash of the prefab name is used as the instance key. A renamed prefab gets a new
		// key.
		Transform berserkProjectileEffect = InstanceManager.Instance.SpawnPropInstance(berserkFX.name.StableHashCode(), ref berserkFX.GetComponent<Projectile>().propInfo, ChunkManager.Instance.currentChunk, false, true);
		SpawnedObject spawnedObjectScript = berserkProjectileEffect.GetComponent<SpawnedObject>();
		spawnedObjectScript.enabled = true;
		spawnedObjectScript.chunk = ChunkManager.Instance.currentChunk;
		spawnedObjectScript.position01 = ForwardMovement.Instance.CurrentPosition01;
		spawnedObjectScript.Initialize();
		// Places the spawned effect at the character's current position along the chunk.
		ChunkManager.PutTransformOnChunk(berserkProjectileEffect, 
		                                 spawnedObjectScript.chunk, 
		                                 spawnedObjectScript.position01);		
		
		// Child 0 gets the camera rotator's rotation so the projectile faces the way the camera
		// looks.
		berserkProjectileEffect.GetChild(0).rotation = charContr.cameraRotator.rotation;
		AudioManager.instance.StopBerserk(true);

		FinishBerserkCommand finishBerserkCommand = new FinishBerserkCommand();
		animationManager.ExecuteCommand(finishBerserkCommand);
		
		if(GameStateManager.Instance.State is GameRunningState)
		{
			CameraMovement.MoveClose();
		}
		
		// Wait before reenabling the side colliders.
		yield return new WaitForSeconds(fatigueTime);
		
		leftSideCollider.BounceEnabled = true;
		rightSideCollider.BounceEnabled = true;
		// Speed is not reset while flying, so it does not override the flight speed that Wings
		// sets.
		if (!CharacterController.Instance.HasState("CharacterFlyingState"))
			ForwardMovement.Instance.ResetSpeedTweenedFromCurrentSpeed(0.5f);

		CameraMovement.instance.Reset(false);
		CameraMovement.instance.ResetSlideUnderObstaclesCamera();
		HUDController.TriggerPowerUpCooldown(cooldown);
		
		isActive = false;
		// isActive is cleared before the cooldown starts. Activate still blocks on isOnCooldown.
		StartCoroutine(WaitForCooldown(cooldown));
	}
}
