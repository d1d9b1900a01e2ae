/*
 * Lets input cut a jump short. While the game is running, HandleInput works only if the character
 * is in the jumping state or in the running state off land. It then probes for a platform below
 * and switches into this state, so TransitionIn reads that probe's result. Entry cancels the
 * shadow and height tweens and restores the shadow to full size. It tweens the model to its
 * default height, or platformHeight above it after a hit. When that tween completes it returns to
 * running unless the character is dead.
 */
using System;
using UnityEngine;
using Ixviren.Animation;


//Not actually going down, only falling faster, only applies if character is jumping, i.e has set
//"planedHeight" to the charactersHolder localPosition
public class CharacterJumpDownState : InputTriggeredState
{
  bool hitPlatform;
  RaycastHit rch;
  float hitPlatformRayLenght = 4;
  public float descendTime = 0.2f;
  public float platformHeight = 1.5f;
  
  public override void TransitionIn ()
  {
    base.TransitionIn ();
    
    LeanTween.cancel (CharacterController.Instance.shadow);
    LeanTween.scale (
	    CharacterController.Instance.shadow, 
      Vector3.one,
      descendTime).setEase (LeanTweenType.easeOutExpo);
    
    LeanTween.cancel (HeroManager.Instance.charactersHolder);
    
    // Convert.ToSingle turns hitPlatform into 1 or 0, so with the default 1.5 the target is
    // default Y + 1.5 over a platform and default Y otherwise.
    LeanTween.moveLocalY (HeroManager.Instance.charactersHolder, 
	    CharacterController.Instance.defaultPlayerModelY + System.Convert.ToSingle(hitPlatform) * platformHeight,
      descendTime).
      setEase (LeanTweenType.easeOutExpo).setOnComplete (BackToRunningState);

      //go back to running state animation after the height increase animation is completed
		CharacterController.Instance.StopDelayedJump();
		var cmd = new FinishJumpCommand ();
		animationManager.ExecuteCommand (cmd);
  }
  
  void BackToRunningState ()
  {
    if (!CharacterController.Instance.HasState("CharacterDeadState")) 
    {
      CharacterController.Instance.SwitchState("CharacterRunningState");
    }
  }
  
  public override void TransitionOut ()
  {
    base.TransitionOut ();
  }
  
  protected override void HandleInput ()
  {
    if (GameStateManager.Instance.State is GameRunningState)
      {
      bool didntAccountDown = false;
      
      if (CharacterController.Instance.HasState ("CharacterJumpingState"))
        didntAccountDown = true;
      else if (CharacterController.Instance.HasState ("CharacterRunningState") 
        && !((CharacterRunningState)CharacterController.Instance.CurrentCharacterState).HasCharacterOnLand)
      {
        didntAccountDown = true;
      }
      
      if (didntAccountDown)
      {
        hitPlatform = Physics.Raycast (CharacterController.Instance.raycastStart.position, 
                                       -HeroManager.Instance.charactersHolder.transform.up, out rch, hitPlatformRayLenght, 1 << LayerMask.NameToLayer("Platform"));
        
        CharacterController.Instance.SwitchState ("CharacterJumpDownState");
      }
    }
  }
}
