using UnityEngine;
using System.Collections;
using Ixviren.Animation;

/// <summary>
/// Major ability.
/// Determines what to do when the ability is applied.
/// </summary>
public class StrafeAir : InputTriggeredAbility
{
	/// <summary>
	/// Strafe air animation.
	/// </summary>
	public string strafeAirAnimationName;
	
	/// <summary>
	/// The queued fall animation.
	/// </summary>
	public string queuedAirAnimationName;
	
	/// <summary>
	/// The strafe wings animation.
	/// </summary>
	public string strafeWingsAnimationName;
	
	/// <summary>
	/// The queued wings animation.
	/// </summary>
	public string queuedWingsAnimationName;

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
	/// The ease response curve.
	/// </summary>
	public AnimationCurve curve;

	/// <summary>
	/// The duration of the ease.
	/// </summary>
	private float easeDuration;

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
		StrafeAirCommand strafeAirCommand = new StrafeAirCommand(direction);
		animationManager.ExecuteCommand(strafeAirCommand);
		
		AudioManager.instance.PlayAirLaneChange();
		// Same lane cursor update as the ground strafe. It has to happen before the angle is read.
		charContr.UpdateCursor((int)direction * strafeAmount);
		
		float newLaneAngle = charContr.CurrentLaneAngle;

		// The tween shortens with game speed. For example, 0.3 seconds at a speed of 2 becomes
		// 0.15 seconds.
		easeDuration = duration[Level] / DifficultyManager.Instance.GameSpeed;
		charContr.MoveStrafeCamera(newLaneAngle, easeDuration, curve, cameraDelay);
		charContr.MoveStrafeCharacter(newLaneAngle, easeDuration, curve);

		yield return new WaitForSeconds(duration[Level]);
		// Unlocks after the full unscaled duration.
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
		// Works only while flying and not already strafing, so air strafes never stack.
		if(charContr.HasState("CharacterFlyingState") && !IsActive)
		{
			base.Activate(true);
		}
	}
	
	/// <summary>
	/// Resets the ability.
	/// </summary>
	public override void Reset()
	{				
		base.Reset();
	}
}
