/*
 * Central UI helper, reached through a singleton and static methods. It finds panels by name among
 * the anchor's children and toggles them, shows message boxes and IAP pack boxes, queues friend
 * rewards and shows unlock panels. Start stores the instance, message box and anchor in statics,
 * so the static methods work only after Start has run. Friend rewards are granted at once, but
 * each is shown later, one per DisplayReward call, in arrival order.
 */
using UnityEngine;
using System.Collections;
using Beebyte.Obfuscator;
using System.Collections.Generic;

public class UIUtil : MonoBehaviour
{
	static UIUtil instance;

	/// <summary>
	/// Remembered by ShowPacksMessagebox so that RetryGettingPacks reopens the same kind of pack
	/// list.
	/// </summary>
	TypeOfIAPPacks lastPackRequested;
	public MessageBoxPacksHandler messageboxWithPacks;
	public CheatsManager cheatsManager;

	public GameObject UnlockPanel;
	public HeroPreview UnlockPanelHeroPreview;
	public UILabel unlockLabel;
	public MainMenuTweening mainMenu;
	public UIShopManager uiManager;
	public SocialRewardManager socialRewardManager;
	[HideInInspector]
	public bool endGameStatsShown;
	public MessageBox messageBoxPanel;
	/// <summary>
	/// Static copies of the public references, used by the static helpers.
	/// </summary>
	static MessageBox messageBox;
	public GameObject UIAnchor;
	static GameObject uiAnchor;
    public float waitForInternetTime = 5f;
	public static UIUtil Instance {
		get { return instance; }
	}

	void Start ()
	{
		instance = this;
		messageBox = messageBoxPanel;
		uiAnchor = UIAnchor;
		FacebookCheckForNewFriends.Accepted += RewardPlayer;
		// The dropdown message box panel is turned on at startup, and DisableCurrentPanel never
		// turns it off.
		SetPanelActive ("DropdownMessageBoxPanel", true);
	}
	
	public void ShowPacksMessagebox (TypeOfIAPPacks typeOfpacks, int amountNeeded)
	{
		messageboxWithPacks.amountNeeded = amountNeeded;
		if (typeOfpacks == TypeOfIAPPacks.GemPacks) {
			messageboxWithPacks.ShowGemPacks ();
		} else {
			messageboxWithPacks.ShowRunePacks ();
		}
		lastPackRequested = typeOfpacks;
	}

	public void RetryGettingPacks ()
	{		
			// Asks for product data again, then reopens the last pack type shown; before any
			// ShowPacksMessagebox call this is GemPacks, the enum default.
			IAPManager.Instance.RequestProductData(null);
		if (lastPackRequested == TypeOfIAPPacks.GemPacks) {
			messageboxWithPacks.ShowGemPacks ();
		} else {
			messageboxWithPacks.ShowRunePacks ();
		}
	}

	public static void ShowMessageBox (string messageTitle, string theMessage, MessageBox.MessageBoxButton buttonUsed = MessageBox.MessageBoxButton.okButton,
	                                   MessageBox.MessageBoxAction onSuccess = null, MessageBox.MessageBoxAction onCancel = null)
	{
		messageBox.ShowMessage (messageTitle, theMessage, buttonUsed, onSuccess, onCancel);
	}
	
	public static void DisableCurrentPanel ()
	{
		// Hides each active direct child of the anchor except the dropdown message box, the
		// vignette and the hit-enemies reward panel.
		for (int i=0; i<uiAnchor.transform.childCount; i++) {			
			if (uiAnchor.transform.GetChild (i).gameObject.activeSelf
			    && !uiAnchor.transform.GetChild (i).gameObject.name.Equals ("DropdownMessageBoxPanel")
			    && !uiAnchor.transform.GetChild (i).gameObject.name.Equals ("Vignette")
			    && !uiAnchor.transform.GetChild (i).gameObject.name.Equals ("RewardForHittingEnemies")) {
				NGUITools.SetActive (uiAnchor.transform.GetChild (i).gameObject, false);
			}
		}
	}
	
	public static void SetPanelActive (string panelName, bool value)
	{
		// FindChild looks up a direct child by name; a missing name returns null, and the
		// gameObject access then throws.
		NGUITools.SetActive (uiAnchor.transform.FindChild (panelName).gameObject, value);
	}
	
	public static bool IsPanelActive (string panelName)
	{
		return uiAnchor.transform.FindChild (panelName).gameObject.activeSelf;
	}
	
	public void RewardPlayer (Texture picture, string friendsName)
	{
		// The stat increase is applied here; only the on-screen display waits in the queue.
		Reward rewardToGive = RewardManager.Instance.GetRewardById ("R_FRIEND_REWARD");
		StatsManager.IncStat (rewardToGive.affectedStat, rewardToGive.value, false);
		RewardObject rewardObj = new RewardObject ();
		rewardObj.amount = rewardToGive.value;
		rewardObj.pic = picture;
		rewardObj.name = friendsName;		
		myRewardQueue.Enqueue(rewardObj);
	}
    /// <summary>
    /// Friend rewards waiting to be shown, oldest first.
    /// </summary>
    Queue<RewardObject> myRewardQueue = new Queue<RewardObject>();
	public void DisplayReward()
	{
		// Does nothing when the queue is empty. Otherwise it fills the social reward panel from
		// the oldest entry, removes that entry, hides other panels and shows RewardPanel.
		if(myRewardQueue.Count > 0)
		{
		socialRewardManager.rewardAmount.text = myRewardQueue.Peek().amount.ToString() + " " + Localization.Get("S_SOULGEMS");
		socialRewardManager.friendPic.mainTexture = myRewardQueue.Peek().pic;
		socialRewardManager.friendName.text = myRewardQueue.Peek().name;
		myRewardQueue.Dequeue();
		DisableCurrentPanel();
		SetPanelActive ("RewardPanel", true);
		}
	}

	/// <summary>
	/// Coroutine that shows the loading icon for waitForInternetTime seconds and then hides it; it
	/// does not itself check connectivity.
	/// </summary>
	public IEnumerator WaitForInternet ()
	{
		uiManager.loadingIcon.SetActive (true);
		yield return new WaitForSeconds (waitForInternetTime);
		uiManager.loadingIcon.SetActive (false);
	}
	
	public void SetWaitForInternet (bool value)
	{
		uiManager.loadingIcon.SetActive (value);
	}
	
	public void ShowUnlockPanel (HeroPreview.HeroPreviewType animationType, string itemName, int currentHero)
	{
		unlockLabel.text = Localization.Get ("YOU_HAVE_OBTAINED_KEY") + "\n" + Localization.Get (itemName);
		UnlockPanelHeroPreview.previewType = animationType;
		UnlockPanel.SetActive (true);
		UnlockPanelHeroPreview.ResetToHero (currentHero);
	}
	
	/// <summary>
	/// Same as ShowUnlockPanel but with the unlocked text, and it also refreshes the main menu play
	/// status.
	/// </summary>
	public void ShowUnlockHeroPanel (HeroPreview.HeroPreviewType animationType, string itemName, int currentHero)
	{
		unlockLabel.text = Localization.Get ("YOU_HAVE_UNLOCKED_KEY") + "\n" + Localization.Get (itemName);
		UnlockPanelHeroPreview.previewType = animationType;
		UnlockPanel.SetActive (true);
		UnlockPanelHeroPreview.ResetToHero (currentHero);
		MainMenuTweening.instance.UpdatePlayStatus ();
	}
	
	[Skip]
	public enum TypeOfIAPPacks
	{
		GemPacks,
		RunePacks
	}
}
