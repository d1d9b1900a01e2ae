/// <summary>
/// Activation raises EnterTrigger for its subscribers and does nothing when none are subscribed.
/// </summary>
public class EnemyTriggerBehaviour : TriggerBehaviour
{
  public event EnemyTriggerBehaviour.TriggerHandler EnterTrigger;

  public override void Activate()
  {
    if (this.EnterTrigger == null)
      return;
    this.EnterTrigger();
  }

  public delegate void TriggerHandler();
}
