/// <summary>
/// When activated, turns the tutorial off and sends a "tutorial:end" design event to GameAnalytics.
/// </summary>
public class FlagTriggerBehaviour : TriggerBehaviour
{
    public FlagTriggerBehaviour()
    {
    }

    public override void Activate()
    {
        GameStateManager.Instance.DisableTutorial();

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("tutorial:end");
    }
}
