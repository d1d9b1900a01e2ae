/*
 * Short pause after the player dies: it stops run audio, plays the death bell and death camera,
 * then moves to ReviveState after three seconds.
 */
using UnityEngine;

public class EndGameDelayState : State {
    public EndGameDelayState()
    {
        // Runs when the state object is constructed, before TransitionIn, so the character stops
        // as soon as this state is created.
        CharacterController.Instance.enabled = false;
    }
    
    public override void TransitionIn()
    {
        AudioManager.instance.PlayAmbientalMusic();
        FXManager.Instance.ResetPlayerEffects();
		if( StatsManager.GetStat("TutorialDone") == 0 )
		{
			TutorialHintManager.Instance.StopHints();
		}
		// Queued before the audio and camera calls below; the switch to ReviveState happens 3
		// seconds later, not now.
		GameStateManager.Instance.SwitchStateDelayed( new ReviveState(), 3.0f);
        AudioManager.instance.StopTracks();
		AudioManager.instance.PlayDeathbell();
        CameraMovement.instance.ResetCameraShake();
        CameraMovement.instance.ActivateDeathCamera();
    }

    public override void TransitionOut() {
        AudioManager.instance.StopAmbientalMusic();
    }
    
}
