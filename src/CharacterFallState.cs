/*
 * Handles a fall. On entry it plays the fall animation, stops forward movement and clears the
 * rejump flag. It shows particles, moves a running game into the end-game delay and tweens the
 * model toward fallVector. Tutorial hints reset on exit until the tutorial is done.
 */
using UnityEngine;
using Ixviren.Animation;

public class CharacterFallState : StateBehaviour
{
  /// <summary>
  /// (0, -9.7, 2.5) times 5 gives the local target (0, -48.5, 12.5), reached over 4.75 seconds.
  /// </summary>
  public Vector3 fallVector = new Vector3 (0, -9.7f, 2.5f) * 5;
    
  public override void TransitionIn ()
  {
    base.TransitionIn ();
	  
    var cmd = new FallCommand ();
		animationManager.ExecuteCommand (cmd);
    
    characterController.shouldMoveChar = false;
    characterController.rejumpUsed = false;
    
    fxManager.ShowCharacterParticles (FXManager.CharacterParticlesType.Default);
    
    if (gameStateManager.State is GameRunningState)
      gameStateManager.SwitchState (new EndGameDelayState ());
    
    PlayerFallsDown (fallVector, 4.75f);
  }
  
  public override void TransitionOut ()
  {
    base.TransitionOut ();
    if (StatsManager.GetStat ("TutorialDone") == 0)
    {
      TutorialHintManager.Instance.ResetHints();
    }
  }
  
  void PlayerFallsDown (Vector3 destination, float t)
  {
    LeanTween.moveLocal (characterController.info.gameObject, destination, t);
  }
}
