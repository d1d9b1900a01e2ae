/*
 * Copies the progress bar's value into the glow sprite's fill amount on each OnGUI call, which can
 * run several times per frame.
 */
using UnityEngine;

public class FollowProgress : MonoBehaviour
{
    #region Attributes

    public UISprite glowSprite;
    public UIProgressBar progressBar;

    #endregion

    #region MonoBehaviours

    private void OnGUI()
    {
        glowSprite.fillAmount = progressBar.value;
    }

    #endregion

}
