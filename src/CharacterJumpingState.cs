/*
 * Runs a jump. During a running game, input starts one when the character is not jumping, flying
 * or falling, and is at or below rejumpHeight or over a platform. Entry plays sound and animation,
 * counts two jump stats, raises the camera, shrinks and fades the shadow, and tweens the model up.
 * When the ascent completes it waits hangTime, opens the rejump window and switches to running. If
 * the game is not running then, it retries once 0.01 seconds later. Exit restores the shadow.
 */
using System;
using UnityEngine;
using System.Collections;
using Ixviren.Animation;

public class CharacterJumpingState : InputTriggeredState
{
		
  public float rejumpHeight;
  public float jumpHeight;
  public float hangTime = 0f;
  private bool hitPlatform;
  private RaycastHit rch;

  public float ascendTime = 0.4f;
  public float shadowDescentTime = 0.6f;
  public float shadowAlphaMin = 22f;
  public float shadowAlphaMax = 55f;
	private float hitPlatformRayLength = 1.4f;

  public Vector3 shadowScaleWhenJumping;
  
  public GameObject shadowObject;
  
  public override void TransitionIn ()
  {
    base.TransitionIn ();
		
    characterController.StopDelayedJump();
    
    audioManager.PlayJump();
    
    StatsManager.IncStat ("Jumps", 1);
    StatsManager.IncStat ("AC_Jumps", 1);
		
    var cmd = new StartJumpCommand ();
		animationManager.ExecuteCommand (cmd);

    //Raise camera
    CameraMovement.instance.JumpCamera();
  
    LeanTween.cancel (characterController.shadow);
    LeanTween.scale (characterController.shadow, shadowScaleWhenJumping, ascendTime).setEase (LeanTweenType.easeOutQuad);
		LeanTween.alpha (shadowObject, shadowAlphaMin / 255, ascendTime).setEase (LeanTweenType.easeOutQuad);

    LeanTween.cancel (charactersHolder.gameObject);
    // The target is default Y + jumpHeight, plus 1 when the last input probe hit a platform; for
    // example, jumpHeight 2 over a platform gives default Y + 3.
    LeanTween.moveLocalY (charactersHolder.gameObject, 
                          characterController.defaultPlayerModelY + jumpHeight + System.Convert.ToSingle(hitPlatform),
                          ascendTime).setEase (LeanTweenType.easeOutExpo).setOnComplete (DelayInAir);
	}
  
  void DelayInAir ()
  {
    StartCoroutine (DelayInAirCoroutine ());
  }
  
  IEnumerator DelayInAirCoroutine ()
  {
    yield return new WaitForSeconds (hangTime);
    
    characterController.StartRejumpWindow ();

    // Lands only if still in a jump state, so a state such as dead that took over during the hang
    // is left alone.
    if (characterController.HasState("CharacterJumpDownState") || characterController.HasState("CharacterJumpingState"))
    {
      if (gameStateManager.State is GameRunningState)
      {
        characterController.SwitchState ("CharacterRunningState");
      }
      else
      {
        StartCoroutine (RetryLand ());
      }
    }
  }
  
  IEnumerator RetryLand ()
  {
    yield return new WaitForSeconds (0.01f);
    if (gameStateManager.State is GameRunningState)
    {
      characterController.SwitchState ("CharacterRunningState");
    }
  }
  
  public override void TransitionOut ()
  {
    base.TransitionOut ();
    LeanTween.scale (characterController.shadow, 
                     Vector3.one, shadowDescentTime).setEase (
                     LeanTweenType.easeOutExpo);
    LeanTween.alpha (shadowObject, shadowAlphaMax / 255, shadowDescentTime).setEase (LeanTweenType.easeOutExpo);
  }
  
  protected override void HandleInput ()
  {
    // Fills the controller, holder and game-state references from their singletons whenever they
    // are still null.
    if (characterController == null) 
    {
      characterController = CharacterController.Instance;
    }
    if (charactersHolder == null) 
    {
      charactersHolder = HeroManager.Instance.charactersHolder.transform;
    }
    if (gameStateManager == null)
    {
      gameStateManager = GameStateManager.Instance;
    }

			if (gameStateManager.State is GameRunningState)
			{
				hitPlatform = Physics.Raycast (characterController.raycastStart.position, 
				                               -charactersHolder.up, out rch, hitPlatformRayLength, 1 << LayerMask.NameToLayer ("Platform"));
				
				       
		if (!characterController.HasState ("CharacterJumpingState") &&
		    !characterController.HasState ("CharacterFlyingState") &&
		    !characterController.HasState ("CharacterFallState"))
		{
						// A jump starts from the ground or low in the air, up to rejumpHeight, or
						// anywhere above a platform within 1.4 units.
						if (charactersHolder.localPosition.y <= rejumpHeight || hitPlatform)
			{
								characterController.SwitchState ("CharacterJumpingState");
			}
		}
		
		// Any input during a running game while the rejump window is open marks the rejump used,
		// whether or not a new jump started.
		if (characterController.GetRejumpAvailability ())
		{
			characterController.rejumpUsed = true;
		}
	}
  }
}
