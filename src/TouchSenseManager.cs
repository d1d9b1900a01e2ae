using System.Collections;
using UnityEngine;

/// <summary>
/// Haptic feedback. Each event plays a device effect id set in the inspector; there is no haptic
/// device here, so a played effect is only logged. Nothing plays while the HapticFeedbackEnabled
/// stat is off.
/// </summary>
public class TouchSenseManager : MonoBehaviour
{
    private static TouchSenseManager instance;

    public int berserkImpact;
    public int buttonClick;
    public int characterSelectionSwipe;
    public int enemyCollision;
    public int environmentCollision;
    public int explodingEnemyCollision;
    public int flightLanding;
    public int lateralCollision;
    public int openChest;
    public int projectileCollision;
    public int reviveThunder;
    public int shieldBlock;
    public int weaponHit;
    public int heartbeat;
    public float heartbeatInterval = 1f;

    public static TouchSenseManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    private static bool IsEnabled
    {
        get { return StatsManager.GetStat(StatsManager.HAPTIC_FEEDBACK_ENABLED) == 1; }
    }

    public static void PlayEffect(int effect)
    {
        if (IsEnabled)
            Debug.Log("Haptic effect " + effect);
    }

    public static void StopEffect()
    {
        if (IsEnabled)
            Debug.Log("Haptic effect stopped");
    }

    public static void SetEnabled(bool value)
    {
        if (!value)
            StopEffect();
        StatsManager.SetStat(StatsManager.HAPTIC_FEEDBACK_ENABLED, value ? 1 : 0);
    }

    /// <summary>
    /// Beats in real time, so the loop keeps going while the game is paused for a revive video.
    /// </summary>
    public void StartHeartbeat()
    {
        StopCoroutine("HeartbeatLoop");
        StartCoroutine("HeartbeatLoop");
    }

    public void StopHeartbeatLoop()
    {
        StopCoroutine("HeartbeatLoop");
    }

    private IEnumerator HeartbeatLoop()
    {
        while (true)
        {
            PlayEffect(heartbeat);
            yield return CoroutineUtil.WaitForRealSeconds(heartbeatInterval);
        }
    }
}
