/*
 * Handles the character's death. On entry it marks the controller dead, plays the death voice and
 * animation, and tweens the model down. It then shows default particles, moves a running game into
 * the end-game delay and shakes the camera. On exit it resets tutorial hints while TutorialDone is
 * zero.
 */
using UnityEngine;
using Ixviren.Animation;

public class CharacterDeadState : StateBehaviour
{
  public void PutOnGroundWhenDeadInAir ()
  {
    RaycastHit info;
    Physics.Raycast (charactersHolder.parent.position, collisionManager.transform.forward, out info);

    // The local z target defaults to -1.25 unless the forward ray hits something between 0.1 and 1
    // away; for example, a hit at 0.5 gives -0.8 + 0.5 = -0.3.
    float higherPlayerForLower = -1.25f;
    if (info.transform != null && info.distance > 0.1 && info.distance < 1)
    {
      higherPlayerForLower = -0.8f + info.distance;
    }
    
    LeanTween.moveLocal (charactersHolder.gameObject, 
                         new Vector3 (charactersHolder.localPosition.x,
             characterController.defaultPlayerModelY, higherPlayerForLower),
             0.4f);
  }

  public override void TransitionIn ()
  {
    base.TransitionIn ();
    characterController.SetDead ();
    
    audioManager.PlayDeathVoice();
    
	  var cmd = new DeathCommand ();
		animationManager.ExecuteCommand (cmd);
    
    
    PutOnGroundWhenDeadInAir ();
    
    fxManager.ShowCharacterParticles(FXManager.CharacterParticlesType.Default);
    
    if (gameStateManager.State is GameRunningState)
      gameStateManager.SwitchState (new EndGameDelayState ());

    CameraMovement.ShakeCamera(0.1f, 0.05f, 0.15f, true);
  }
  
  public override void TransitionOut ()
  {
    base.TransitionOut ();
    if (StatsManager.GetStat("TutorialDone") == 0)
    {
      TutorialHintManager.Instance.ResetHints();
    }
  }
}
