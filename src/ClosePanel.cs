/// <summary>
/// Exit button that also logs a rate-app failure design event after its base click handling.
/// </summary>
public class ClosePanel : ExitButton
{
    protected override void OnClick()
    {
        base.OnClick();
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:rateapp:fail");
    }
}
