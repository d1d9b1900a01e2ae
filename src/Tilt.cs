using UnityEngine;
using System.Collections;

/// <summary>
/// Major ability to control the character and camera.
/// </summary>
public class Tilt : MonoBehaviour 
{
	/// <summary>
	/// Maximum tilt in Z for character movement.
	/// </summary>
	private const float MAX_TILT_Z = 45f;
	
	/// <summary>
	/// Instance of the ability itself.
	/// </summary>
	private static Tilt instance;
	
	/// <summary>
	/// Instance of the ForwardMovement Singleton Class
	/// </summary>
	private ForwardMovement forwardMov;

	/// <summary>
	/// Instance of the CharacterController Singleton Class
	/// </summary>
	private CharacterController charContr;

	/// <summary>
	/// Instance of the game statemanager.
	/// </summary>
	private GameStateManager gameMan;

	/// <summary>
	/// The input instance.
	/// </summary>
	private TiltInput input;

	/// <summary>
	/// The threshhold value to determine when tilt starts.
	/// </summary>
	public float threshhold = 0.001f;

	/// <summary>
	/// The sensitivity.
	/// </summary>
	public float sensitivity = 200f;

	/// <summary>
	///  Tilt response time measures, how much the rotation lags behind the tilt
	///  bigger the number, bigger the lag.
	/// </summary>
	public float tiltResponseTime = 0.5f;

	/// <summary>
	/// The tilt response curve.
	/// </summary>
	public AnimationCurve tiltResponseCurve;

	/// <summary>
	/// The time to complete the landing rotation ease.
	/// </summary>
	public float landingRotationDuration = 0.55f;
	
	/// <summary>
	/// Controls the flip.
	/// </summary>
	private bool landing = false;

	/// <summary>
	/// The tilt acceleration.
	/// </summary>
	private float tiltAcc;

	/// <summary>
	/// The hero orientation.
	/// </summary>
	private Transform orientationTrans;

	/// <summary>
	/// The start angle.
	/// </summary>
	private Vector3 fromAngle;

	/// <summary>
	/// The end angle.
	/// </summary>
	private Vector3 toAngle;

	/// <summary>
	/// The tilt hero curve.
	/// </summary>
	public AnimationCurve tiltHeroCurve;

	/// <summary>
	/// The last tilt direction.
	/// </summary>
	private int lastTiltDiraction;

	/// <summary>
	/// The time tilting.
	/// </summary>
	private float timeTilting;
	
	/// <summary>
	/// Singleton controlling-> Returns the instance of the ability.
	/// </summary>
	public static Tilt Instance 
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Start this instance, determines the input type and sets some variables.
	/// </summary>
	void Start() 
	{
		// The singleton is assigned in Start, so Instance is null until this Start has run.
		instance = this;
		input = new TiltInputAccelerometer();
		
		forwardMov = ForwardMovement.Instance;
		charContr = CharacterController.Instance;
		gameMan = GameStateManager.Instance;

		// Needs ForwardMovement to be set up already, so its orientation can be read.
		orientationTrans = forwardMov.orientation.transform;
	}

	/// <summary>
	/// Tilts the Laner.
	/// </summary>
	/// <param name="speed">Speed.</param>
	void TiltLaner(float speed) 
	{
		// Zero input counts as the positive direction.
		int currentDirection = speed < 0 ? -1 : +1;
		
		if (currentDirection != lastTiltDiraction) {			
			timeTilting = 0f;
		}
		
		float speedAbs = Mathf.Abs(speed);
		
		// The rotation is negated input scaled by sensitivity, the frame time and the response
		// curve at the input's magnitude. For example, 200 × 0.016 × 0.5 × 0.5 gives -0.8 degrees
		// per frame for an input of 0.5 with a curve value of 0.5.
		float tilt = sensitivity * Time.deltaTime 
				   * -speed * tiltResponseCurve.Evaluate(speedAbs);
		
		
		if (!landing) {
			// Input within the threshold is ignored, and the laners do not rotate while landing.
			if (speed > threshhold || speed < -threshhold) {
				charContr.laner.transform.Rotate(0f, 0, tilt, Space.Self);	
				charContr.cameraLaner.transform.Rotate(0f, 0, tilt, Space.Self);		
			}	
		}
		timeTilting += Time.deltaTime;
		lastTiltDiraction = currentDirection;
	}

	/// <summary>
	/// Tilts the hero.
	/// </summary>
	/// <param name="tilt">Tilt.</param>
	void TiltHero(float tilt) 
	{
		// Get a side angle tilted with the correct amount of tilt at this moment
		fromAngle = orientationTrans.localEulerAngles;
		// Maps the tilt to a roll up to 45 degrees, divided by the input's magnitude. A magnitude
		// of 0 would divide by zero.
		toAngle = new Vector3(0,fromAngle.y,-tilt*MAX_TILT_Z/input.GetMagnitude());
		
		// Ease the side angle towards the tilted angle
		orientationTrans.localEulerAngles = CoreUtils.Ease(fromAngle, toAngle, 0.1f, tiltHeroCurve);
		
		// The player orientation is updated after the ease so the movement uses the new angle.
		forwardMov.UpdatePlayerOrientation();
	}
	
	/// <summary>
	/// Do what you have to do on lane rotataion complete.
	/// </summary>
	void DoOnCompleteTilt()
	{
		forwardMov.UpdatePlayerOrientation();
		lastTiltDiraction = 0;
		timeTilting = 0;
	}
	
	/// <summary>
	/// Snaps the laners to the correct rotation.
	/// This will trigger both laners rotation into the correct
	/// absolute value.
	/// </summary>
	public void LandOnCorrectLane() 
	{
		lastTiltDiraction = 0;
		timeTilting = 0;
		
		// Reset hero's tilt.
		charContr.info.transform.localEulerAngles = Vector3.zero;
		
		// Get the closest laner as an int, so we can set it in the cursor.
		// Increase it by one if need be
		int gotCount = (int)(charContr.laner.transform.
								localRotation.eulerAngles.z / 60f);
		// Rounds to the nearest 60 degree lane. For example, 100 degrees gives a count of 1 with a
		// remainder of 40, so it becomes 2.
		if (charContr.laner.transform.localRotation.eulerAngles.z % 60f >= 30f) {
			gotCount++;
		}
		
		// Set this count in the cursor (so that tilt/input has a correct reference to a lane.)
		charContr.laneCursor = gotCount;
		
		// if it happens that cursors are now pointing to an inexistent lane 
		// (i.e, the 7th), then point them back to the 1st/zero lane
		if (charContr.laneCursor == CharacterController.LANE_ANGLES.Length) {
			charContr.laneCursor = 0;
		}
		
		// We lock the control while the laner is flipping.
		StartCoroutine(LockControlWhileLanding());
		
		// Perform the ease on the laners to the correct angle.
		LeanTween.cancel(charContr.laner);
		
		// Both laners are cancelled first so earlier tweens cannot fight with the snap.
		LeanTween.rotateLocal(charContr.laner, new Vector3(0, 0, CharacterController.LANE_ANGLES[charContr.laneCursor]), landingRotationDuration)
			.setEase(LeanTweenType.linear);
		
		LeanTween.cancel(charContr.cameraLaner);
		
		LeanTween.rotateLocal(charContr.cameraLaner, new Vector3(0, 0, CharacterController.LANE_ANGLES[charContr.laneCursor]), landingRotationDuration)
			.setEase(LeanTweenType.linear);
	}
	
	IEnumerator LockControlWhileLanding()
	{
		landing = true;
		// Input is locked for a fixed 2 seconds, whatever landingRotationDuration is.
		yield return new WaitForSeconds(2f);
		landing = false;
	}
		
	
	/// <summary>
	/// Check for a tilt each frame.
	/// Only applies to flying character.
	/// </summary>
	void Update() 
	{
		// Tilt steering only works while flying and while the game is running.
		if (!charContr.HasState("CharacterFlyingState") )
			return;
		
		if (!(gameMan.State is GameRunningState))
			return;
		
		float tilt = input.GetTilt();
		
		TiltLaner(tilt);
		if (!landing)		
		{
			TiltHero(tilt);
		}
		else
		{
			// While landing the hero eases back toward zero roll.
			TiltHero(0f);
		}
	}
}
