using UnityEngine;

/// <summary>
/// Global mute switch kept as a singleton set on enable; Instance stays null until an enabled copy
/// exists.
/// </summary>
public class AudioOnOff : MonoBehaviour
{
    private static AudioOnOff instance;

    public static AudioOnOff Instance
    {
        get { return instance; }
    }

    [HideInInspector]
    public bool isMute;

    private float initialVolume = 1f;

    #region MonoBehaviours

    private void OnEnable()
    {
        instance = this;

        // A stored 0 means muted, so a stat that reads 0 starts the game muted.
        var stat = StatsManager.GetStat("AudioOnOff");
        isMute = (stat == 0) ? true : false;

        if (isMute)
            SetAudioOff();
        else
            SetAudioOn();
    }

    #endregion

    #region Methods

    public void SetAudioOn()
    {
        isMute = false;
        AudioListener.volume = initialVolume;
        // The stat is written on every call, including the one made from OnEnable.
        StatsManager.SetStat("AudioOnOff", 1, false);
    }

    public void SetAudioOff()
    {
        isMute = true;
        // Saves the current listener volume so SetAudioOn can restore it; a listener already at 0
        // (muted before) keeps the volume saved before, or the default 1.
        if (AudioListener.volume > 0)
            initialVolume = AudioListener.volume;
        AudioListener.volume = 0;
        StatsManager.SetStat("AudioOnOff", 0, false);
    }

    #endregion

}
