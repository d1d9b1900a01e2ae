/*
 * On click, switches the game to the chest reward state.
 */
using UnityEngine;

public class DailyMissionRewardContinueButton : MonoBehaviour
{
    #region Methods

    private void OnClick()
    {
        GameStateManager.Instance.SwitchState(new ChestRewardState());
    }

    #endregion
}
