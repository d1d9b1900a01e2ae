/*
 * Fills the label with ChallengeManager's daily challenge advice each time it is enabled.
 */
using UnityEngine;

public class DailyChallengeLabel : MonoBehaviour
{
    #region Attributes

    public UILabel challengeText;

    #endregion

    #region MonoBehaviours

    private void OnEnable()
    {
        challengeText.text = ChallengeManager.Instance.DailyChallengeAdvice;
    }

    #endregion
}
