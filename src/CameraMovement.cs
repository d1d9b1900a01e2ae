/*
 * Moves the camera rig through several transforms. cameraHolder handles plateau height, sprint
 * distance and resets; shakeHolder gets a ramped random rotation; flyingHolder switches between
 * flying and running poses; usedCamera does the duck, jump and death moves. Start records the
 * default holder position and the poses of three dummy objects, and sets the static instance that
 * the static methods use, so those calls need Start to have run. Tweens on flyingHolder and
 * usedCamera are kept in descriptors, so a new move cancels only the earlier tweens of its own
 * pair.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {

	public CameraShake simpleShaker;
	public float simpleShakerDuration = 1;

	public GameObject fadeFromBlackObject;

	public Transform cameraHolder;
	public Transform shakeHolder;
	public Transform flyingHolder;

	public bool useTestingMode = false;

	public GameObject flyingDummy;
	Vector3 flyingPosition;
	Vector3 flyingRotation;

	public GameObject runningDummy;
	Vector3 runningPosition;
	Vector3 runningRotation;

	public GameObject dyingDummy;
	Vector3 dyingDummyPosition;
	Vector3 dyingDummyRotation;

	//rounding
	float yPlatformDefault;
	public float yPlatformOffset = 7.3f;
	/// <summary>
	/// Local z of cameraHolder at Start; MoveFar adds zSprintOffset to it and MoveClose returns to
	/// it.
	/// </summary>
	float zSprintDefault;
	public float zSprintOffset = -5.7f;
	public float yPlatformUpSpeed = 5;
	public float yPlatformDnSpeed = 17;

	//jump
	public float xJumpOffset = -12;
	public float jumpUpDuration = 1f;
	public LeanTweenType cameraJumpType;
	public float cameraJumpYpos = 6;

	//duck
	public float duration = 1f;
	public float cameraDuckYpos = 6;
	public float flyingRotationWhenDucking = 300;

	private bool cameraIsSlidingUnderObstacle;
	public bool IsDucking {get{return cameraIsSlidingUnderObstacle;}}

	public LeanTweenType cameraDuckType;

	//shake
	public float shakeUpTime = 2.5f;
	public float shakeDownTime = 2.5f;
	public float shakeIntesity = 0.015f;
	/// <summary>
	/// Current shake strength; LateUpdate ramps it from 0 up to shakeIntesity and back down.
	/// </summary>
	float currentShakeIntensity = 0;
	ShakingState shakingState = ShakingState.NotShaking;

	//death-stuff
	LeanTweenType deathCameraEasing = LeanTweenType.easeOutQuart;
	float deathCameraLength = 8;
	Quaternion targetQuaternion;

	//RESET THINGIES
	float resetTime = 2.4f;
	/// <summary>
	/// Local position of cameraHolder taken in Start; resets restore it, and MoveFar and MoveClose
	/// keep its x and y.
	/// </summary>
	Vector3 cameraHolderPosition;
	LeanTweenType resetCameraEasing = LeanTweenType.easeInSine;
	/// <summary>
	/// Static, so every instance shares it and it survives scene loads until SetPlayerFollow or
	/// Reset changes it.
	/// </summary>
	static bool followPlayer = true;

				
	public Camera usedCamera;

	void Start () {
		fadeFromBlackObject.SetActive(true);

		instance = this;

		yPlatformDefault = cameraHolder.localPosition.y; 
		zSprintDefault = cameraHolder.localPosition.z;

		cameraHolderPosition = cameraHolder.localPosition;

		flyingPosition = flyingDummy.transform.localPosition;
		flyingRotation = flyingDummy.transform.localEulerAngles;

		runningPosition = runningDummy.transform.localPosition;
		runningRotation = runningDummy.transform.localEulerAngles;

		dyingDummyPosition = dyingDummy.transform.localPosition;
		dyingDummyRotation = dyingDummy.transform.localEulerAngles;

		cc = CharacterController.Instance;
	}

	#region SIMPLE SHAKE
	public void ShakeSimple(){
		// CameraShake counts this duration down in its Update and jitters the camera while the
		// value is above zero.
		simpleShaker.shakeDuration = simpleShakerDuration;
	}
	public void ResetShake(){
		simpleShaker.ResetShake();
	}
	#endregion

	CharacterController cc;

	#region PLATEAU ROUNDING

	void Update () {
		if(followPlayer){
			// While running and not ducking, eases the holder's local y back to its Start value at
			// yPlatformDnSpeed units per second; other states leave the height alone.
			if (cc.HasState ("CharacterRunningState") && !cameraIsSlidingUnderObstacle) {
				cameraHolder.localPosition = new Vector3 (cameraHolder.localPosition.x, 
		                                          Mathf.MoveTowards (cameraHolder.localPosition.y, 
		                                    yPlatformDefault, Time.deltaTime * yPlatformDnSpeed), 
		                                              cameraHolder.localPosition.z);
			}
		}
	}
	#endregion

	#region SHAKE CAMERA
	void LateUpdate(){
		if(((GameStateManager.Instance.State is GameRunningState || GameStateManager.Instance.State is EndGameDelayState)) == false)
    		return;

		// Example: force 0.015 with shakeUpTime 2.5 adds 0.006 per second, so the peak comes after
		// about 2.5 seconds, and the down phase then takes shakeDownTime.
		if(shakingState == ShakingState.RampUpShaking){
			if(currentShakeIntensity < shakeIntesity){
				currentShakeIntensity += shakeIntesity * ( Time.deltaTime / shakeUpTime);
			}
			else{
				shakingState = ShakingState.RampDownShaking;
			}
		}
		if(shakingState == ShakingState.RampDownShaking){
			if(currentShakeIntensity >0){
				currentShakeIntensity -= shakeIntesity * ( Time.deltaTime / shakeDownTime);
			}
			else{
				shakingState = ShakingState.NotShaking;
			}
		}

		if(shakingState != ShakingState.NotShaking){
			// When paused or when the time scale is near zero, the last shake rotation stays
			// instead of being re-rolled.
			if( ((GameStateManager.Instance.State is GamePausedState) == false) && Time.timeScale > 0.01f){
				shakeHolder.localRotation = new Quaternion ( UnityEngine.Random.Range (-currentShakeIntensity, currentShakeIntensity) * .2f, 
				                                     UnityEngine.Random.Range (-currentShakeIntensity, currentShakeIntensity) * .2f, 
				                                     0, 
				                                     1);
			}
		}
	}
	#endregion

	public static void MoveFar(){
		// Tweens the holder over 0.4 seconds to the default x and y, with z offset by
		// zSprintOffset: a default z of -10 becomes -15.7.
		LeanTween.moveLocal((instance.cameraHolder).gameObject, new Vector3 (instance.cameraHolderPosition.x, instance.cameraHolderPosition.y, instance.zSprintDefault + instance.zSprintOffset), 0.4f); 
	}

	public static void MoveClose(){
		LeanTween.moveLocal((instance.cameraHolder).gameObject, new Vector3 (instance.cameraHolderPosition.x, instance.cameraHolderPosition.y, instance.zSprintDefault), 0.4f); 
	}


	#region KEEP TWEEN DESCRIPTORS

	LTDescr flyingHolderMoveDescr, flyingHolderRotateDescr;
	LTDescr usedCameraMoveDescr, usedCameraRotateDescr;

	/// <summary>
	/// Cancels only the tracked tweens by id, so other tweens on flyingHolder keep running.
	/// </summary>
	void CancelFlyCameraTweens(){
		if(flyingHolderMoveDescr != null){
			LeanTween.cancel(flyingHolder.gameObject, flyingHolderMoveDescr.uniqueId);
		}
		if(flyingHolderRotateDescr != null){
			LeanTween.cancel(flyingHolder.gameObject, flyingHolderRotateDescr.uniqueId);
		}
	}

	void CancelUsedCameraTweens(){
		if(usedCameraMoveDescr != null){
			LeanTween.cancel(usedCamera.gameObject, usedCameraMoveDescr.uniqueId);
		}
		if(usedCameraRotateDescr != null){
			LeanTween.cancel(usedCamera.gameObject, usedCameraRotateDescr.uniqueId);
		}
	}
	#endregion

#region FLYING CAMERA - obstacle max height
	#region flying activate/deactivate
	/// <summary>
	/// Activates the fly camera.
	/// </summary>
	public void ActivateFlyCamera(){
		CancelFlyCameraTweens();
		// Takes half a second to reach the flying pose; DeactivateFlyCamera takes a full second to
		// return to the running pose.
		flyingHolderMoveDescr = LeanTween.moveLocal(flyingHolder.gameObject, flyingPosition, 0.5f);  
		flyingHolderRotateDescr = LeanTween.rotateLocal(flyingHolder.gameObject, flyingRotation, 0.5f); 
	}

	/// <summary>
	/// Deactivates the fly camera.
	/// </summary>
	public void DeactivateFlyCamera(){
		CancelFlyCameraTweens();
		flyingHolderMoveDescr = LeanTween.moveLocal(flyingHolder.gameObject, runningPosition, 1f); 
		flyingHolderRotateDescr = LeanTween.rotateLocal(flyingHolder.gameObject, runningRotation, 1f);
	}

	/// <summary>
	/// Puts the fly camera back to the running pose at once.
	/// </summary>
	public void ResetFlyCamera(){
		CancelFlyCameraTweens();
		// Snaps into place without tweening, for use in resets.
		flyingHolder.localPosition = runningPosition;
		flyingHolder.localRotation = Quaternion.Euler(runningRotation);
	}
	#endregion

	#region slide + duck as flying
	public void SlideUnderObstaclesCamera(float speedUpFactor = 1){
		cameraIsSlidingUnderObstacle = true;
		CancelUsedCameraTweens();
		// The duration falls as game speed rises and scales with the obstacle's distance factor:
		// duration 1, GameSpeed 2 and factor 0.5 give 0.25 seconds. Estimated time keeps the tween
		// independent of Time.timeScale.
		usedCameraRotateDescr = LeanTween.rotateLocal(usedCamera.gameObject, new Vector3(flyingRotationWhenDucking, 0, 0f), 
		                            duration / DifficultyManager.instance.GameSpeed * speedUpFactor).setEase(cameraDuckType).setUseEstimatedTime(true); 
		usedCameraMoveDescr = LeanTween.moveLocal(usedCamera.gameObject, new Vector3(0, cameraDuckYpos, 0), 
		                            duration / DifficultyManager.instance.GameSpeed * speedUpFactor).setEase(cameraDuckType).setUseEstimatedTime(true);
	}
	public void ResetSlideUnderObstaclesCamera(){
		CancelUsedCameraTweens();
		usedCameraRotateDescr = LeanTween.rotateLocal(usedCamera.gameObject, Vector3.zero, duration / DifficultyManager.instance.GameSpeed).setEase(cameraDuckType).setUseEstimatedTime(true); 
		usedCameraMoveDescr = LeanTween.moveLocal(usedCamera.gameObject, Vector3.zero, duration / DifficultyManager.instance.GameSpeed).setEase(cameraDuckType).setUseEstimatedTime(true);
		// The flag clears as soon as the return tweens start, so Update's holder easing resumes
		// while the camera is still moving back.
		cameraIsSlidingUnderObstacle = false;
	}
#endregion

#region FLYING CAMERA - end game
	/// <summary>
	/// Activates the death camera.
	/// </summary>

	public void ActivateDeathCamera(){
		CancelUsedCameraTweens();
		// Eases over 8 seconds to the dying dummy's pose, on scaled time, unlike the duck and jump
		// tweens.
		usedCameraRotateDescr = LeanTween.rotateLocal(usedCamera.gameObject, dyingDummyRotation, deathCameraLength).setEase(deathCameraEasing); 
		usedCameraMoveDescr = LeanTween.moveLocal(usedCamera.gameObject, dyingDummyPosition, deathCameraLength).setEase(deathCameraEasing);
	}
#endregion
#endregion

	#region SHAKE
	[Beebyte.Obfuscator.Skip]
	private enum ShakingState{
		NotShaking,
		RampUpShaking,
		RampDownShaking
	}

	/// <summary>
	/// Shake the camera with the specified values.
	/// </summary>
	public static void ShakeCamera (float force, float durationUp, float durationDown, bool addToCurrent = false){
		// A running shake is cleared first unless addToCurrent is set; in both cases the intensity
		// restarts from 0 and ramps toward the new force.
		if(instance.shakingState != ShakingState.NotShaking && (addToCurrent== false)){
			instance.ResetCameraShake();
		}
		instance.currentShakeIntensity = 0;
		instance.shakeIntesity = force;
		instance.shakeUpTime = durationUp;
		instance.shakeDownTime = durationDown;
		instance.shakingState = ShakingState.RampUpShaking;
	}
	#endregion

	#region RESETS

	/// <summary>
	/// Sets the player follow.
	/// </summary>
	public static void SetPlayerFollow(bool value){
		followPlayer = value;
	}

	/// <summary>
	/// Reset everything related to the camera.
	/// </summary>
	public void Reset(bool tween = false){
		// Order: re-enable following, restore the holder, zero the obstacle counter, then reset
		// the used camera and the fly camera.
		followPlayer = true;
		ResetCameraHolder(tween);
		CameraObstacleDetector.Reset();
		ResetCamera(tween);
		ResetFlyCamera();	
	}
	/// <summary>
	/// Resets the camera holder.
	/// </summary>
	public void ResetCameraHolder(bool tween = false){
		// Cancels every tween on the holder, including MoveFar and MoveClose, before restoring the
		// Start position, either over resetTime or at once.
		LeanTween.cancel(cameraHolder.gameObject);
		if(tween){
			LeanTween.moveLocal(cameraHolder.gameObject, cameraHolderPosition, resetTime).setEase(resetCameraEasing);
		}
		else{
			cameraHolder.localPosition = cameraHolderPosition;
		}
	}
	/// <summary>
	/// Resets the camera shake.
	/// </summary>
	public void ResetCameraShake(){
		shakingState = ShakingState.NotShaking;
		shakeHolder.localRotation = Quaternion.identity;
	}
	/// <summary>
	/// Resets the used (A or flying) camera.
	/// </summary>
	public void ResetCamera(bool tween = false){
		// Cancels all tweens on the used camera, not just the tracked pair, and clears the shake
		// before returning to the zero pose.
		LeanTween.cancel(usedCamera.gameObject);
		ResetCameraShake();
		if(tween){
			LeanTween.rotateLocal(usedCamera.gameObject, Vector3.zero, resetTime).setEase(resetCameraEasing);
			LeanTween.moveLocal(usedCamera.gameObject, Vector3.zero, resetTime).setEase(resetCameraEasing);
		}
		else{
			usedCamera.transform.localPosition = Vector3.zero;
			usedCamera.transform.localRotation = Quaternion.identity;
		}

	}
	#endregion

	/// <summary>
	/// Set in Start; the static methods and other classes reach the camera through it.
	/// </summary>
	public static CameraMovement instance;

	#region JUMP
	/// <summary>
	/// Animates the camera when jumping
	/// </summary>
	public bool cameraJumpEnabled = true;
	public void JumpCamera(){
		if(cameraJumpEnabled){
			CancelUsedCameraTweens();
			// The up phase lasts jumpUpDuration; the return pair starts after a delay of the same
			// length.
			usedCameraRotateDescr = LeanTween.rotateLocal(usedCamera.gameObject, new Vector3(xJumpOffset, 0, 0f), jumpUpDuration).setEase(cameraJumpType).setUseEstimatedTime(true); 
			usedCameraMoveDescr = LeanTween.moveLocal(usedCamera.gameObject, new Vector3(0, cameraJumpYpos, 0), jumpUpDuration).setEase(cameraJumpType).setUseEstimatedTime(true);
			// These assignments replace the up-phase descriptors, so a later
			// CancelUsedCameraTweens stops only the return tweens.
			usedCameraRotateDescr = LeanTween.rotateLocal(usedCamera.gameObject, Vector3.zero, jumpUpDuration).setEase(cameraJumpType).setUseEstimatedTime(true).setDelay(jumpUpDuration); 
			usedCameraMoveDescr = LeanTween.moveLocal(usedCamera.gameObject, Vector3.zero, jumpUpDuration)
												.setEase(cameraJumpType).setUseEstimatedTime(true).setDelay(jumpUpDuration);
		}
	}

	#endregion

}
