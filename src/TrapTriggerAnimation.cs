/*
 * When a collider tagged "CharacterCollider" enters, slides triggerButton to moveToY over duration
 * and plays the trap sound. If trackTriggerActivation is set, it also adds one to two trap stats.
 */
using UnityEngine;

public class TrapTriggerAnimation : MonoBehaviour
{
  public GameObject triggerButton;
  public float duration = 0.1f;
  public float moveToY = 0.1f;
  public bool trackTriggerActivation;

  public TrapTriggerAnimation()
  {
  }

  void OnAwake()
  {
    Debug.Log(DifficultyManager.Instance.StageHasTraps);
    if (!DifficultyManager.Instance.StageHasTraps)
      this.gameObject.SetActive(false);
  }

  private void OnTriggerEnter(Collider other)
  {
    if (!other.CompareTag("CharacterCollider"))
      return;
    LeanTween.moveLocalY(triggerButton, moveToY, duration);
    AudioManager.instance.PlayTrapTrigger();
    if (trackTriggerActivation)
    {
      StatsManager.IncStat("TrapsTriggered", 1, true);
      StatsManager.IncStat("AC_TrapsTriggered", 1, true);
    }
  }
}
