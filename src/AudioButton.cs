using UnityEngine;

/// <summary>
/// Mute button: each action switches the sound on or off through AudioOnOff.
/// </summary>
public class AudioButton : MonoBehaviour
{
    private static AudioButton instance;

    public static AudioButton Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnClick()
    {
        DoAction();
    }

    public void DoAction()
    {
        if (AudioOnOff.Instance.isMute)
        {
            AudioOnOff.Instance.SetAudioOn();
        }
        else
        {
            AudioOnOff.Instance.SetAudioOff();
        }
    }
}
