/*
 * On revive, re-enables the shadow, plays the revive animation and thunder, resumes movement with
 * running particles, and swaps the heartbeat haptic loop for the revive effect.
 */
using UnityEngine;
using Ixviren.Animation;

public class CharacterReviveState : StateBehaviour
{
  public override void TransitionIn ()
  {
    base.TransitionIn ();
    characterController.shadowRenderer.enabled = true;
    
	  var cmd = new ReviveCommand ();
		animationManager.ExecuteCommand (cmd);
    
    fxManager.EmitThunder (0.2f);
    
    characterController.shouldMoveChar = true;
    fxManager.ShowCharacterParticles (FXManager.CharacterParticlesType.Running);
    
    TouchSenseManager.Instance.StopHeartbeatLoop();
    TouchSenseManager.PlayEffect (TouchSenseManager.Instance.reviveThunder);
  }
}
