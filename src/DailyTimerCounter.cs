/*
 * Writes ChallengeManager's daily challenge time text into the label every frame; the manager
 * reference is cached on the first enable.
 */
using UnityEngine;

public class DailyTimerCounter : MonoBehaviour
{
    #region Attributes

    public UILabel timeCounter;

    private ChallengeManager challengeManager;

    #endregion

    #region MonoBehaviours

    private void OnEnable()
    {
        if(challengeManager == null)
            challengeManager = ChallengeManager.Instance;
    }

    private void Update()
    {
        timeCounter.text = challengeManager.GetDailyChallengeTime();
    }

    #endregion
}
