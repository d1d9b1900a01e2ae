using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Major ability.
/// Determines what to do when the ability is applied.
/// </summary>
[Beebyte.Obfuscator.Skip]
public class Strafe : InputTriggeredAbility 
{
	/// <summary>
	/// Run ground animation.
	/// </summary>
	public string strafeGroundAnimationName;
	
	/// <summary>
	/// The queued ground animation.
	/// </summary>
	public string queuedGroundAnimationName;

	/// <summary>
	/// Direction enum.
	/// </summary>
	public Direction direction;

	/// <summary>
	/// The lane easing tween type.
	/// </summary>
	public LeanTweenType heroEase;
	
	/// <summary>
	/// The lane easing tween type.
	/// </summary>
	public LeanTweenType cameraEase;

	/// <summary>
	/// The duration of the ease.
	/// </summary>
	private float easeDuration;

	/// <summary>
	/// The ease response curve.
	/// </summary>
	public AnimationCurve curve;

	/// <summary>
	/// Apply the amount of strafe lanes.
	/// </summary>
	public int strafeAmount = 1;

	/// <summary>
	/// The camera rotation delay.
	/// </summary>
	public float cameraDelay = .1f;

	/// <summary>
	/// Applies the ability over the character.
	/// Plays animation, sets the new cursor positing
	/// and tweens hero and camera.
	/// Unlocks the character.
	/// Updates user tracking stats.
	/// </summary>
	protected override IEnumerator TransitionIn() 
	{
		
		// The strafe animation only plays on land. The lane move still happens in the air.
		if (charContr.HasCharacterOnLand)
		{
			StrafeCommand strafeCommand = new StrafeCommand(direction);
			animationManager.ExecuteCommand(strafeCommand);
		}
		
		AudioManager.instance.PlaySideStep();
		// Moves the lane cursor by direction times strafeAmount. The cursor has to be updated
		// before the new lane angle is read.
		charContr.UpdateCursor((int)direction * strafeAmount);	
		float newLaneAngle = CharacterController.Instance.CurrentLaneAngle;

		// The tween length gets shorter as game speed rises. For example, 0.3 seconds at a speed
		// of 1.5 becomes 0.2 seconds.
		easeDuration = duration[Level] / DifficultyManager.Instance.GameSpeed;
		charContr.MoveStrafeCamera(newLaneAngle, easeDuration, curve, cameraDelay);
		charContr.MoveStrafeCharacter(newLaneAngle, easeDuration, curve);

		// Waits for the full unscaled duration, which can be longer than the tween.
		yield return new WaitForSeconds(duration[Level]);
		// The character unlocks only after the wait. A Reset before then does not unlock it here.
		charContr.isLocked = false;

		if (direction == Direction.Left) {
			StatsManager.IncStat("LeftSwipes", 1, true);
		} else {
			StatsManager.IncStat("RightSwipes", 1, true);
		}
	}

	/// <summary>
	/// Activate the ability.
	/// </summary>
	public override void Activate(bool increaseStat = true)
	{
		// Works on the ground or in a jump, and not while flying.
		if(charContr.HasState("CharacterRunningState") ||
			charContr.HasState("CharacterJumpingState") || 
			charContr.HasState("CharacterJumpDownState"))
		{
			base.Activate(true);
		}
	}
	
	/// <summary>
	/// Cancels the strafe realted tweens when the strafe is interrupted by other 
	/// space sharing ability.
	/// </summary>
	public override void Reset()
	{	
		// The tweens are cancelled before base.Reset so an interrupted strafe stops moving.
		charContr.CancelStrafeCamera();
		charContr.CancelStrafeCharacter();
		
		base.Reset();
	}
}
