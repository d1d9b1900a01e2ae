/*
 * Shows the missions panel after a run. Leaving the state force-completes challenges before the
 * panel is hidden.
 */
using UnityEngine;

public class EndGameMissionState : State
{
    private float transitionInTime = 0f;
	private float transitionOutTime;
	
	public EndGameMissionState()
	{

	}
    
    public override void TransitionIn()
    {
        UIUtil.SetPanelActive("MissionsPanel", true);
        AudioManager.instance.PlayOpenScreen();
    }

    public override void TransitionOut()
    {		
		// Called before hiding the panel, so completion is applied whenever this state is left.
		ChallengeManager.Instance.ForceComplete();
        UIUtil.SetPanelActive("MissionsPanel", false);
    }
}
