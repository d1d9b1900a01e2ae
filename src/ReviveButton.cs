/*
 * Handles one press per enable, either as the video-revive button or as the normal revive button.
 */
using UnityEngine;

public class ReviveButton : MonoBehaviour 
{
    public bool isReviveButton;
    public GameObject cancelCollider;
    bool isButtonPressed = false;

    void OnEnable()
    {
        cancelCollider.SetActive(true);
        isButtonPressed = false;
    }

    void OnDisable()
    {
        cancelCollider.SetActive(true);
    }

    /// <summary>
    /// Only the first press after OnEnable counts. The video path hides the cancel collider, pauses
    /// the game with timeScale 0, counts a video revive and stops the music, then shows the ad with
    /// RevivePanel.ReviveWithVideo as its callback.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed && !isButtonPressed)
        {
            isButtonPressed = true;
            if (isReviveButton)
            {
                cancelCollider.SetActive(false);
                Time.timeScale = 0;
                StatsManager.IncStat("VideoRevives", 1, true);
                AudioManager.instance.StopMainTheme(0f);
                AdvertisementManager.Instance.ShowVideoForRevive(RevivePanel.Instance.ReviveWithVideo);
            }
            else
            {
                RevivePanel.Instance.TryToRevive();
            }
        }
    }
}
