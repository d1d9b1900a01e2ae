/*
 * Checks the run's score after death, clearing props and the vignette and sending session data
 * first.
 */
using UnityEngine;

public class HighScoreState : State
{
	public HighScoreState()
	{
	}

    public override void TransitionIn()
    {
		InstanceManager.Instance.DestroyInstantiatedProps();
		VignetteHandler.instance.HideVignette();
		StatsManager.SendRunSessionData();
		
		int score = StatsManager.GetStat("Score");
		int highScore = StatsManager.GetStat("Highscore");
		
        UIUtil.Instance.endGameStatsShown = false;
        
        // Only a strictly higher score is a new record: it is saved, pushed to the social service
        // and the highscore panel shown. Otherwise the game moves on to DailyMissionRewardState at
        // once.
        if ( score > highScore )
			{
			AudioManager.instance.PlayOpenScreen();

			AudioManager.instance.StopTracks();
			AudioManager.instance.FadeInMainTheme(2f);
			StatsManager.SetStat( "Highscore", score );
			SocialManager.Instance.PushHighscore();
            UIUtil.SetPanelActive("HighScorePanel",true);
            AudioManager.instance.PlayHighscoreSounds();
		}
		else
		{

            GameStateManager.Instance.SwitchState( new DailyMissionRewardState() );
		}
    }

    public override void TransitionOut()
    {
        UIUtil.SetPanelActive("HighScorePanel",false);
    }
}
