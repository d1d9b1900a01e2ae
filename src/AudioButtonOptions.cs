/*
 * Toggles the global mute held by the AudioOnOff singleton on click and tints both wave sprites
 * with the off or on colour to match. OnEnable sets the tint from the current mute state, so the
 * icon is right each time it reappears.
 */
using UnityEngine;

public class AudioButtonOptions : MonoBehaviour
{
	public UISprite waveSprite1;
	public UISprite waveSprite2;
	public UnityEngine.Color audioOnColor;
	public UnityEngine.Color audioOffColor;

	#region MonoBehaviours

	private void OnEnable()
	{
		if (AudioOnOff.Instance.isMute)
		{
			waveSprite1.color = audioOffColor;
			waveSprite2.color = audioOffColor;
		}
		else
		{
			waveSprite1.color = audioOnColor;
			waveSprite2.color = audioOnColor;
		}
	}

	#endregion

	#region Methods

	private void OnClick()
	{
		if (AudioOnOff.Instance.isMute == false)
		{
			AudioOnOff.Instance.SetAudioOff();
			waveSprite1.color = audioOffColor;
			waveSprite2.color = audioOffColor;
		}
		else
		{
			AudioOnOff.Instance.SetAudioOn();
			waveSprite1.color = audioOnColor;
			waveSprite2.color = audioOnColor;
		}
	}

	#endregion

}
