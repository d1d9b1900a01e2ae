/// <summary>
/// When activated, unsubscribes from killers, except in god mode; SafeZoneEndTrigger subscribes
/// again.
/// </summary>
public class SafeZoneStartTrigger : TriggerBehaviour
{
  public SafeZoneStartTrigger()
  {
  }

  public override void Activate()
  {
    if (CollisionManager.instance.godMode)
      return;
    CollisionManager.instance.UnsubscribeFromKillers();
  }
}
