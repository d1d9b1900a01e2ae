/*
 * On entry, plays the idle animation command and stops the character's forward movement.
 */
using UnityEngine;
using Ixviren.Animation;

public class CharacterIdleState : StateBehaviour
{
  public override void TransitionIn ()
  {
    base.TransitionIn ();
    
	  var cmd = new IdleCommand ();
		animationManager.ExecuteCommand (cmd);
    
    characterController.shouldMoveChar = false;
  }
}
