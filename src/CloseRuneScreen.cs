/*
 * Closes the pack message box on click and, if the game is in the revive state, cancels the revive
 * as well.
 */
using UnityEngine;

public class CloseRuneScreen : MonoBehaviour
{
    #region Methods

    private void OnClick()
    {
        UIUtil.Instance.messageboxWithPacks.ClosePanel();

        if (GameStateManager.Instance.State is ReviveState)
            RevivePanel.CancelRevive();
    }

    #endregion

}
