/*
 * Binds a UISlider to either the music or the effects volume. Refresh loads the stored 0–100 stat
 * into the 0–1 slider and tints the fill; OnChange sends slider changes to AudioManager, turning
 * mute off first when allowed. Turning mute off is allowed only 0.1 seconds after enable, so value
 * changes made by Refresh during OnEnable can't switch it off.
 */
using UnityEngine;

public class SoundSlider : MonoBehaviour 
{
    public UISprite foregroundColor;
    UISlider mSlider;
    public SliderType sliderType;
    bool canUnmute = false;

    [Beebyte.Obfuscator.Skip]
    public enum SliderType
    {
        SliderForMusic,
        SliderForEffects
    }

    void Awake()
    {
        mSlider = GetComponent<UISlider>();
		EventDelegate.Add(mSlider.onChange, OnChange);
        Refresh();
    }

    void Refresh()
    {
        if (sliderType == SliderType.SliderForEffects)
        {
            // Stats hold volume as 0 to 100, e.g. 40 becomes a slider value of 0.4.
            mSlider.value = StatsManager.GetStat("EffectsVolume") / 100f;
        }
        else
        {
            mSlider.value = StatsManager.GetStat("MusicVolume") / 100f;
        }
        EventDelegate.Add(mSlider.onChange, OnChange);

        // The tint runs from red through yellow to green. Above 0.5 red is 2·(1−v), so 0.75 gives
        // (0.5, 1, 0); at or below 0.5 green is 2·v, so 0.25 gives (1, 0.5, 0).
        if (mSlider.value > 0.5f)
        {
            foregroundColor.color = new Color(2 * (1f - mSlider.value), 1f, 0);
        }
        else
        {
            foregroundColor.color = new Color(1f, 2 * mSlider.value, 0);
        }
    }

    void OnChange()
    {
        float currentVolume;
        if (sliderType == SliderType.SliderForEffects)
        {
            currentVolume = AudioManager.instance.GetEffectsVolume();
            // Every effects change plays a sample sound, including changes made by Refresh.
            AudioManager.instance.PlayCollectSoulgem();
        }
        else
        {
            currentVolume = AudioManager.instance.GetMusicVolume();
        }
        float currentUiValue = mSlider.value * 100;

        // The AudioManager value is compared with the slider scaled to 0–100; when they are equal,
        // nothing is written or tinted.
        if (currentVolume != currentUiValue)
        {
            if (AudioOnOff.Instance.isMute && canUnmute)
            {
                AudioButton.Instance.DoAction();
            }

            if (sliderType == SliderType.SliderForEffects)
            {
                // UIProgressBar.current is the slider that raised this change event.
                AudioManager.instance.SetEffectsVolume(UIProgressBar.current.value);
            }
            else
            {
                AudioManager.instance.SetMusicVolume(UIProgressBar.current.value);
            }

            if (mSlider.value > 0.5f)
            {
                foregroundColor.color = new Color(2 * (1f - mSlider.value), 1f, 0);
            }
            else
            {
                foregroundColor.color = new Color(1f, 2 * mSlider.value, 0);
            }
        }
    }

    void OnEnable()
    {
        Refresh();
        StartCoroutine(OnChangeUnmutes());
    }

    System.Collections.IEnumerator OnChangeUnmutes()
    {
        yield return new WaitForSeconds(0.1f);
        canUnmute = true;
    }

    void OnDisable()
    {
        canUnmute = false;
    }
}
