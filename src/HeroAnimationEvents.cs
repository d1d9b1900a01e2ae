/*
 * Handles hero animation events: plays the body-fall sound, and plays footsteps for this hero only
 * while running or during the game intro.
 */
using UnityEngine;

public class HeroAnimationEvents : MonoBehaviour
{
 HeroInfo infoComponent = null;

 public void Awake()
 {
  infoComponent = gameObject.GetComponent<HeroInfo>();
 }

 public void TriggerBodyHitGroundSound()
 {
  AudioManager.instance.PlayBodyFall();
 }

 public void PlayStepSound()
 {
  if(CharacterController.Instance.HasState(CharacterController.STATE_RUNNING)
   || GameStateManager.Instance.State is GameIntroState)
  {
   AudioManager.instance.PlayFootstep(infoComponent);
  }
 }
}
