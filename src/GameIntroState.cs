/*
 * Moves from the menu into a run. If tutorial progress is above zero, it hides every hero except
 * the current one and switches straight to GameRunningState. Otherwise it plays the "menuToPlay"
 * cinematic and switches when that finishes. On exit it applies the character's customized shadow
 * and puts the character into its running state.
 */
using UnityEngine;

public class GameIntroState : State {
    private const string CINEMATIC_MENU2PLAY = "menuToPlay";
    
    public GameIntroState() {
    }

    public override void TransitionIn()
    {
		// The shadow's scale is reset and the shadow hidden before either branch runs.
		CharacterController.Instance.shadow.transform.localScale = Vector3.one;
     	CharacterController.Instance.shadow.SetActive( false );
		if( ForwardMovement.Instance.TutorialProgress > 0 )
		{
			HeroManager.Instance.HideAllExcept( CharacterController.Instance.info );
			GameStateManager.Instance.SwitchState( new GameRunningState() );
		}
		else
		{
			// The handler is registered before the cinematic starts, so its finish is never
			// missed.
			CinematicManager.Instance.RegisterOnFinish(CINEMATIC_MENU2PLAY, Cinematic_FinishedPlaying);
			CinematicManager.Instance.PlayCinematic( CINEMATIC_MENU2PLAY );
		}
		AudioManager.instance.PlayHorn();
    }

    public override void TransitionOut() {
		ShadowBehaviour shadowBehaviour = CharacterController.Instance.shadow.GetComponent<ShadowBehaviour>();
		shadowBehaviour.SetCustomizedShadow( CharacterController.Instance.info );
		
        CharacterController.Instance.SwitchState("CharacterRunningState");
        HeroSelection.Instance.ResetCurrentSlot();
    }

    private void Cinematic_FinishedPlaying()
    {
        // Unregisters itself first, so one cinematic run triggers at most one switch.
        CinematicManager.Instance.UnregisterOnFinish(CINEMATIC_MENU2PLAY, Cinematic_FinishedPlaying);

        HeroManager.Instance.PrepareHeroForGame();
        AudioManager.instance.StartTracks(true, 0.2f);
        GameStateManager.Instance.SwitchState( new GameRunningState() );
    }
}
