/// <summary>
/// When activated, subscribes to killers again, except in god mode.
/// </summary>
public class SafeZoneEndTrigger : TriggerBehaviour
{
  public SafeZoneEndTrigger()
  {
  }

  public override void Activate()
  {
    if (CollisionManager.instance.godMode)
      return;
    CollisionManager.instance.SubscribeToKillers();
  }
}
