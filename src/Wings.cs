using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Flight power up. It raises the character, speeds up the run, then pulls it back up and slams it
/// down when the time runs out.
/// </summary>
public class Wings : Ability 
{
	
	/// <summary>
	/// Animation name to play during ascend.
	/// </summary>
	private const string flyStartAnimation = "VikingFlyStart";
	
	/// <summary>
	/// Animation name to play while in air.
	/// </summary>
	private const string flyIdleAnimation = "VikingFlyIdle";
	
	/// <summary>
	/// Animation name to play while going back into ground.
	/// </summary>
	private const string flyEndAnimation = "VikingFlyEnd";

	/// <summary>
	/// The tilt hint shows while the Wings stat is at most this value.
	/// </summary>
	private const int DISPLAY_TIPS_COUNT = 3;

	public GameObject characterCollider;

	/// <summary>
	/// Time before character moves up.
	/// </summary>
	public float ascendTime = 0.5f;
	
	/// <summary>
	/// Time the tilt ability stays in buildup state.
	/// </summary>
	public float buildupTime = 0.5f;
	
	/// <summary>
	/// Time the tilt ability stays in slam state.
	/// </summary>
	public float slamTime = 0.5f;
	
	/// <summary>
	/// The height added to the character and camera, when flying.
	/// </summary>
	public float flightHeight = 8f;
	
	/// <summary>
	/// The height added to the character and camera, when flying.
	/// </summary>
	public float flightHeightPeak = 20f;
	
	/// <summary>
	/// The speed during flight.
	/// </summary>
	public float flightSpeed = 24f;
	
	/// <summary>
	/// The buildup time in seconds.
	/// </summary>
	private float buildupTimeReal;
	
	/// <summary>
	/// The slam time in seconds.	
	/// </summary>
	private float slamTimeReal;
	
	/// <summary>
	/// Initiates the in phase of the ability. 
	/// When activated, apply the height to the character and camera.
	/// Change Height values in the heirarchy.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{		
		Transform shadowTransform = charContr.shadow.transform;
		Renderer shadowRenderer = shadowTransform.GetComponent<ShadowBehaviour>().shadowRenderer;

		// The slam, build up and flight times are scaled by the time scale so the phases keep
		// their real time length.
		slamTimeReal = slamTime * Time.timeScale;
		buildupTimeReal = buildupTime * Time.timeScale;
		float durationTime = duration[Level] * Time.timeScale;

		// The flying state is set first. Tilt and StrafeAir check for it.
		charContr.SwitchState("CharacterFlyingState");

		LeanTween.moveLocalY(charContr.height, flightHeight, ascendTime);
		LeanTween.moveLocalY(charContr.cameraHeight, flightHeight, ascendTime);
		// Earlier character holder tweens are cancelled before the model is set back to its
		// default height.
		LeanTween.cancel(HeroManager.Instance.charactersHolder);
		LeanTween.moveLocalY(HeroManager.Instance.charactersHolder, charContr.defaultPlayerModelY, 0.3f);

		ForwardMovement.Instance.SetSpeed(flightSpeed);

		// We parent only to the height, leaving position intact and calculated in ShadowBehaviour
		// height should be lerped from y=0 to y=flightHeight
		shadowTransform.parent = charContr.height.transform;
		shadowTransform.localPosition = Vector3.zero;

		if (CameraMovement.instance.IsDucking) 
		{        
			CameraMovement.instance.ResetSlideUnderObstaclesCamera();
			CameraObstacleDetector.Reset();
		}
		
		if(StatsManager.GetStat("Wings") <= DISPLAY_TIPS_COUNT) 
		{
			HUDController.instance.ShowTiltHint(6f);
		}

		CameraMovement.instance.ResetCameraShake();
		CameraMovement.instance.ActivateFlyCamera();
		FXManager.Instance.StartFlyFX();
		// Killers are off during flight and turned back on only after the slam.
		CollisionManager.instance.UnsubscribeFromKillers();
		AudioManager.instance.PlayWings();
		HUDController.TriggerFlyClock(durationTime);
		
		FlyCommand flyCommand = new FlyCommand();
		animationManager.ExecuteCommand(flyCommand);
		
		// The coin trail length is the flight time times the flight speed. For example, 10 seconds
		// at 24 gives 240.
		CoinTrailSpawner.Instance.StartCoinTrail( durationTime * flightSpeed );
		characterCollider.SetActive(true);
		
		yield return new WaitForSeconds(durationTime);
		
		// Input stays off through the climb and the slam, and comes back on after landing.
		InputManager.Instance.SetEnabled(false);

		LeanTween.moveLocalY(charContr.height, flightHeightPeak, buildupTimeReal).setEase(LeanTweenType.easeOutCirc);
		LeanTween.moveLocalY(charContr.cameraHeight, flightHeightPeak, buildupTimeReal).setEase(LeanTweenType.easeOutCirc);
		
		StartLandCommand startLandCommand = new StartLandCommand();
		animationManager.ExecuteCommand(startLandCommand);
		
		CameraMovement.instance.DeactivateFlyCamera();
		// The laners are snapped to a lane before the descent.
		Tilt.Instance.LandOnCorrectLane();

		yield return new WaitForSeconds(buildupTimeReal);

		LeanTween.moveLocalY(charContr.height, 0f, slamTimeReal).setEase(LeanTweenType.easeInQuint);
		LeanTween.moveLocalY(charContr.cameraHeight, 0f, slamTimeReal).setEase(LeanTweenType.easeInQuint);
			
		FinishLandCommand finishLandCommand = new FinishLandCommand();
		animationManager.ExecuteCommand(finishLandCommand);		
		
		yield return new WaitForSeconds(slamTimeReal);
		// The collider is turned off and props are broken only once the slam has finished.
		characterCollider.SetActive(false);
		BreakObjectsOnSlam();
		// Goes back to running before input returns.
		charContr.SwitchState("CharacterRunningState");
		
		AudioManager.instance.StopWings(true);
		FXManager.Instance.StopFlyFX();
		FXManager.Instance.EmitParticles(ObjectMaterial.ParticleTypes.WingsEnd, 0f);

		InputManager.Instance.SetEnabled(true);
		CollisionManager.instance.SubscribeToKillers();

		ForwardMovement.Instance.ResetSpeed();
		
		shadowTransform.parent = HeroManager.Instance.charactersHolder.transform.parent.transform;
		shadowTransform.localPosition = Vector3.zero;
	}

	private void BreakObjectsOnSlam() 
	{
		CameraMovement.instance.ShakeSimple();
		
		// The arguments -40 and true, true are passed as they are.
		ChunkManager.Instance.DestroyProps(-40f, true, true);
		TouchSenseManager.PlayEffect(TouchSenseManager.Instance.flightLanding);
	}

	protected override int Level 
	{
		// The wings level indexes duration.
		get
		{ return StatsManager.GetStat("WingsLevel"); }
	}
	
	public override void Activate(bool increaseStat = true) 
	{
		// Works only on the ground or in a jump. Right side power ups are cancelled before flight
		// starts.
		if (charContr.HasState("CharacterRunningState") ||
			charContr.HasState("CharacterJumpingState") || 
			charContr.HasState("CharacterJumpDownState")) 
		{
			if (increaseStat == true) {
				StatsManager.IncStat("PowerupsCollected", 1, true);
				StatsManager.IncStat("AC_PowerupsCollected", 1, true);
			}
			charContr.CancelRightSidePowerUps();
			base.Activate();
		}
	}
	
	/// <summary>
	/// Resets the character on its position if the ability was activated before the slam.
	/// We cancel the tweenings and reset the height to the default.
	/// </summary>
	public override void Reset() 
	{
		base.Reset();
		AudioManager.instance.StopWings(false);
		
		// Only the camera height is cleared here. The character height, speed, input and killers
		// are not restored by this method.
		LeanTween.cancel(charContr.cameraHeight);
		charContr.cameraHeight.transform.localPosition = Vector3.zero;
	}

}
