/// <summary>
/// When activated, sets the hint named by triggeredHintID active or inactive, according to
/// targetValue.
/// </summary>
public class HintTriggerBehaviour : TriggerBehaviour
{
  public string triggeredHintID;
  public bool targetValue;

  public HintTriggerBehaviour()
  {
  }

  public override void Activate()
  {
    TutorialHintManager.Instance.SetTutorialHintActive(this.triggeredHintID, this.targetValue);
  }
}
