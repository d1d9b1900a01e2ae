using UnityEngine;

/// <summary>
/// A power-up clock on the HUD: it shows while it runs and empties its fill sprite over the time it
/// was triggered with, then hides itself.
/// </summary>
public class CountdownClock : MonoBehaviour
{
    public UISprite fillSprite;

    float duration;
    float timeLeft;
    bool paused;

    void Update()
    {
        if (paused)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0f)
        {
            Reset();
            return;
        }
        fillSprite.fillAmount = Fill();
    }

    /// <summary>
    /// Share of the sprite that is filled; a countdown goes from 1 down to 0.
    /// </summary>
    protected virtual float Fill()
    {
        return timeLeft / duration;
    }

    public void Trigger(float time)
    {
        duration = time;
        timeLeft = time;
        paused = false;
        gameObject.SetActive(true);
        fillSprite.fillAmount = Fill();
    }

    public void Reset()
    {
        timeLeft = 0f;
        paused = false;
        gameObject.SetActive(false);
    }

    public void PausePanel()
    {
        paused = true;
    }

    public void UnpausePanel()
    {
        paused = false;
    }
}
