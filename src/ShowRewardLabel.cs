/*
 * Singleton, set in Awake, that fills in and animates three reward popups: a floating message with
 * an icon, a titled reward with a localized title and a +value amount, and a congratulations
 * message. Each Show call overwrites the handler's texts and icon, then calls Animate.
 */
using UnityEngine;

public class ShowRewardLabel : MonoBehaviour 
{
	private static ShowRewardLabel instance;

    public static ShowRewardLabel Instance
	{
		get{
			return instance;
		}
	}

	public UIRewardHandler	rewardHandler;
	public UIRewardHandler	comboHandler;
	public UIRewardHandler	congratzHandler;

	void Awake()
	{
		instance = this;
	}
	
	public void ResetLabels()
	{
		rewardHandler.Disable();
		comboHandler.Disable();
		congratzHandler.Disable();
	}

	public void ShowFloatingReward(string msg, string icon = "gem")
	{
		rewardHandler.message.text = msg;
		rewardHandler.icon.spriteName = icon;
		// Resizes the sprite to the new icon's native pixel size.
		rewardHandler.icon.MakePixelPerfect();
		
		rewardHandler.Animate();
	}

	public void ShowTitleReward(string msg, string value, string icon = "gem")
	{
		comboHandler.message.text = Localization.Get(msg);
		comboHandler.amount.text = "+" + value;
		comboHandler.icon.spriteName = icon;
		comboHandler.icon.MakePixelPerfect();
		
		comboHandler.Animate();
	}


	public void ShowCongratulationsReward(string msg)
	{
		congratzHandler.message.text = msg;

		congratzHandler.Animate();
	}
}
