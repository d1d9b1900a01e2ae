/*
 * Runs the chest-opening screen as a two-step cycle driven by Action, where the button label's key
 * holds the phase. A tap in TAP_TO_OPEN opens the current chest, and a tap in TAP_TO_CONTINUE
 * calls Continue. Continue clears the previous chest and reward through Outro and restores the
 * positions saved in Awake. It then shows the next chest from LotteryManager or, when none remain,
 * leaves the screen. OpenChest spawns the reward and tweens it, the camera and the chest holder,
 * while coroutines later reveal the labels, an auto-bought hero and a buy-another button.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ChestRewardController : MonoBehaviour
{
	#region Attributes

	public GameObject rewardHolder;
	public GameObject chestHolder;
	public GameObject rewardObjects;
	public GameObject chestObjects;
    public GameObject rewardCamera;
    public BuyAnotherChestButton buyAnotherChestComp;
    public GameObject buyMoreButton;

	public UILocalize buttonLabel;
	public UILabel rewardAmount;
	public UILocalize rewardName;

	/// <summary>
	/// Localization keys; the label's key also serves as the phase flag compared in Action.
	/// </summary>
	protected static string TAP_TO_OPEN = "TAP_TO_OPEN_KEY";
	protected static string TAP_TO_CONTINUE = "TAP_TO_CONTINUE_KEY";

	/// <summary>
	/// When set, the buy-another button is offered after the reveal, once no chests are left.
	/// </summary>
	public bool showTryAnotherButton = true;
    public float rewardScaleTarget = 1f;

	/// <summary>
	/// Rest positions captured in Awake and restored by Continue and Outro, so tweens of one chest
	/// don't carry into the next.
	/// </summary>
	protected Vector3 initialChestHolderPosition;
	protected Vector3 initialCameraPosition;
	protected Vector3 initialRewardPosition;
	protected Vector3 rewardInitialScale;
	/// <summary>
	/// Local position the reward camera tweens to when a chest opens.
	/// </summary>
	public Vector3 cameraTweenPosition;
	public float tweenTiming = 1.5f;

	/// <summary>
	/// The chest and reward in play; Outro treats a null reward object as a chest not yet opened.
	/// </summary>
	protected GameObject currentChestObject;
	protected Chest currentChest;
	protected GameObject currentRewardObject;
	protected Animation chestAnim;

	/// <summary>
	/// Maps a daily reward's stat name to its chest's reward file; a stat other than these two keys
	/// makes the lookup in IntroDailyChest throw.
	/// </summary>
	private Dictionary<string, string> rewardFilenames = new Dictionary<string, string>{{"GoldChests", "goldItems"},{"SilverChests", "silverItems"}};

	#endregion

	#region MonoBehaviours

	/// <summary>
	/// Awake runs before OnEnable, so these positions are captured before Continue first restores
	/// them.
	/// </summary>
	protected virtual void Awake()
	{
		initialChestHolderPosition = chestHolder.transform.localPosition;
		initialCameraPosition = rewardCamera.transform.localPosition;
		initialRewardPosition = rewardHolder.transform.localPosition;
	}

	/// <summary>
	/// Every enable starts a fresh cycle, showing the next chest or leaving the screen.
	/// </summary>
	protected virtual void OnEnable()
	{
		Continue();
	}

	/// <summary>
	/// Stops any chest-open sound, hides the buy-more button and, if a shop manager exists,
	/// refreshes its total display.
	/// </summary>
	private void OnDisable()
	{
		AudioManager.instance.StopChestOpenSound();

		if (buyMoreButton != null)
			buyMoreButton.SetActive(false);

		if (UIShopManager.Instance != null)
			UIShopManager.Instance.RefreshTotalAmount();
	}

	#endregion

	#region Methods

	/// <summary>
	/// Used for daily chests built in IntroDailyChest; unlike InstantiateChest, it keeps the
	/// prefab's own scale.
	/// </summary>
	public void InstantiateDailyChest(Chest dailyChest)
	{
		currentChest = dailyChest;

		currentChestObject = GameObject.Instantiate(chestObjects.transform.FindChild(currentChest.prefabName).gameObject);
		currentChestObject.transform.parent = chestHolder.transform;
		currentChestObject.transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Takes the next chest from LotteryManager and copies its prefab, found by name among
	/// chestObjects' children; the copy starts at zero scale at chestHolder's origin.
	/// </summary>
	public void InstantiateChest()
	{
		currentChest = LotteryManager.Instance.GetChest();
		currentChestObject = GameObject.Instantiate(chestObjects.transform.FindChild(currentChest.prefabName).gameObject);
		currentChestObject.transform.localScale = Vector3.zero;
		currentChestObject.transform.parent = chestHolder.transform;
		currentChestObject.transform.localPosition = Vector3.zero;
	}

	public void InstantiateReward()
	{
		// Draws the reward for the current chest and fills the amount and name labels for it.
		var lotteryItem = LotteryManager.Instance.GetRewardFromChest(currentChest);
		rewardAmount.text = lotteryItem.Amount.ToString();
		rewardName.key = lotteryItem.RewardItem.id;
		// Toggling the object off and on makes UILocalize take up the new key; it also leaves the
		// name shown at once.
		rewardName.gameObject.SetActive(false);
		rewardName.gameObject.SetActive(true);

		// The reward prefab is found by name under rewardObjects and starts at zero scale for
		// OpenChest to grow.
		currentRewardObject = GameObject.Instantiate(rewardObjects.transform.FindChild(lotteryItem.PrefabName).gameObject);
		currentRewardObject.transform.parent = rewardHolder.transform;
		currentRewardObject.transform.localPosition = Vector3.zero;
		currentRewardObject.transform.localScale = Vector3.zero;
	}

	public virtual void Continue()
	{
		// The last chest's delayed reveal is stopped, and Outro has to run before the positions
		// reset, so that neither can move or show things on the next chest afterwards.
		StopAllCoroutines();
		Outro();
		// The labels are hidden and the button is set back to TAP_TO_OPEN, toggled so the
		// localized text refreshes.
		rewardAmount.gameObject.SetActive(false);
		rewardName.gameObject.SetActive(false);
		chestHolder.transform.localPosition = initialChestHolderPosition;
		rewardCamera.transform.localPosition = initialCameraPosition;
		buttonLabel.key = TAP_TO_OPEN;
		buttonLabel.gameObject.SetActive(false);
		buttonLabel.gameObject.SetActive(true);
		rewardAmount.text = string.Empty;
		rewardName.key = string.Empty;

		// With no chests left, leaving depends on state. Inside ChestRewardState, the game goes to
		// the main menu if that was two states back, otherwise to an advertisement state. Outside
		// that state, only the panel is hidden.
		if(LotteryManager.Instance.HasChests())
        {
			IntroChest();
        }
        else
        {
			if (GameStateManager.Instance.State is ChestRewardState)
			{
				if (GameStateManager.Instance.TwoStatesAgo is MainMenuState)
				{
					GameStateManager.Instance.SwitchState(new MainMenuState());
				}
				else
				{
					GameStateManager.Instance.SwitchState(new AdvertisementState());
				}
			}
			else
			{
				UIUtil.SetPanelActive("ChestRewardPanel", false);
			}
        }
	}

	protected void Outro()
	{
		// Returns early before any chest is opened, since no reward object exists yet; a chest
		// shown but not opened is still taken away.
		if (currentChestObject == null || currentRewardObject == null)
		{
			if (currentChestObject != null)
				Destroy(currentChestObject);
			return;
		}

		AudioManager.instance.StopChestOpenSound();

		// Tweens on the reward holder, the reward, the camera and the chest holder are cancelled,
		// so an unfinished tween can't move them after the reset below.
		LeanTween.cancel(currentRewardObject.transform.parent.gameObject);
		LeanTween.cancel(currentRewardObject);
        LeanTween.cancel(rewardCamera);
		LeanTween.cancel(chestHolder);

		if (currentRewardObject != null)
        	Destroy(currentRewardObject);
        if (currentChestObject != null)
			Destroy(currentChestObject);

		rewardHolder.transform.localPosition = initialRewardPosition;
		rewardCamera.transform.localPosition = initialCameraPosition;
		chestHolder.transform.localPosition = initialChestHolderPosition;
	}

	/// <summary>
	/// Shows a lottery chest: plays the show sound, spawns the chest and starts its intro
	/// animation.
	/// </summary>
	protected void IntroChest()
	{
        AudioManager.instance.PlayChestShow();
		InstantiateChest();
		PlayIntroAnimations();
	}

	/// <summary>
	/// Builds a Chest from a daily Reward, with the first comma-separated entry of affectedStat
	/// picking both the stat and, through rewardFilenames, the reward file; e.g. "SilverChests,x"
	/// gives SilverChests and silverItems.
	/// </summary>
	protected void IntroDailyChest(Reward dailyReward)
	{
        AudioManager.instance.PlayChestShow();
        Chest chest = new Chest();
		chest.id = dailyReward.title;
		chest.name = Localization.Get(dailyReward.title);
		chest.prefabName = dailyReward.prefabName;
		chest.statName = dailyReward.affectedStat.Split(',')[0];
		chest.rewardFileName = rewardFilenames[chest.statName];
		chest.InitializePool();
		InstantiateDailyChest(chest);
		PlayIntroAnimations();
	}

	/// <summary>
	/// Plays Intro, then queues Idle to follow it. chestAnim is kept for OpenChest's cross-fade, so
	/// a chest must be introduced before it can be opened.
	/// </summary>
	private void PlayIntroAnimations()
	{
		chestAnim = currentChestObject.GetComponent<Animation>();
		chestAnim.Play("Intro");
		chestAnim.CrossFadeQueued("Idle");
	}

	/// <summary>
	/// Spawns the reward and, after 0.3 s, spends tweenTiming growing it to rewardScaleTarget,
	/// lifting its holder to local y 1 and moving the camera to cameraTweenPosition. The two
	/// coroutines then reveal the labels and extras.
	/// </summary>
	public void OpenChest()
	{
        AudioManager.instance.PlayChestOpenSound();
		TouchSenseManager.PlayEffect(TouchSenseManager.Instance.openChest);
		chestAnim.CrossFade("Open");
        InstantiateReward();
		
		LeanTween.scale(currentRewardObject, new Vector3(rewardScaleTarget, rewardScaleTarget, rewardScaleTarget), tweenTiming).setDelay(0.3f).setEase(LeanTweenType.easeInOutExpo);
		LeanTween.moveLocalY(currentRewardObject.transform.parent.gameObject, 1, tweenTiming).setDelay(0.3f).setEase(LeanTweenType.easeInOutExpo);
        LeanTween.moveLocal(rewardCamera, cameraTweenPosition, tweenTiming).setDelay(0.3f).setEase(LeanTweenType.easeInOutExpo);
        StartCoroutine(ShowStuffDelayed());
        StartCoroutine(HideChest());
    }

	/// <summary>
	/// At a third of tweenTiming (0.5 s for the default 1.5), shows both labels and drops the chest
	/// holder to local y -5 with a back ease.
	/// </summary>
	private IEnumerator HideChest()
	{
		yield return new WaitForSeconds(tweenTiming/3);
		rewardAmount.gameObject.SetActive(true);
		rewardName.gameObject.SetActive(true);
		LeanTween.moveLocalY(chestHolder, -5, 0.5f).setEase(LeanTweenType.easeInBack);
	}

	/// <summary>
	/// The label key is the phase: open first, then continue; any other key does nothing. Continue
	/// is virtual, so subclasses change what continuing does.
	/// </summary>
	public virtual void Action()
	{
		if (buttonLabel.key == TAP_TO_OPEN)
		{
			OpenChest();
			buttonLabel.key = TAP_TO_CONTINUE;
			buttonLabel.gameObject.SetActive(false);
			buttonLabel.gameObject.SetActive(true);
		}
		else if (buttonLabel.key == TAP_TO_CONTINUE)
		{
			Continue();
			buttonLabel.key = TAP_TO_OPEN;
			buttonLabel.gameObject.SetActive(false);
			buttonLabel.gameObject.SetActive(true);
		}
	}


	/// <summary>
	/// The hero check runs at once, before the wait, so any purchase happens as the chest opens.
	/// The hero panel and analytics event come after tweenTiming.
	/// </summary>
	private IEnumerator ShowStuffDelayed()
	{
        UnlockableObjectInfo unlockedCharacter = CheckForUnlockedHero();
        
		yield return new WaitForSeconds(tweenTiming);

		
        if (unlockedCharacter != null)
		{
            UIUtil.Instance.ShowUnlockHeroPanel(HeroPreview.HeroPreviewType.HeroSelection, unlockedCharacter.DisplayName, unlockedCharacter.sid.StableHashCode());
			GameAnalyticsSDK.Events.GA_Resource.NewEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, unlockedCharacter.shopItem.spentStat, unlockedCharacter.shopItem.price, "character", unlockedCharacter.sid);
		}

        if (showTryAnotherButton)
        {
			if (!LotteryManager.Instance.HasChests())
			{
				// The buy-another button is priced as the shop item whose id is the current
				// chest's id.
				buyAnotherChestComp.SetValues(currentChest.id);
				buyMoreButton.SetActive(true);
			}
			else
			{
				buyMoreButton.SetActive(false);
			}
        }
	}

    /// <summary>
    /// Tries to buy each hero available for purchase, except those paid in Soulgems, and removes
    /// each bought hero's token from the reward pools. Returns the last hero bought in array order,
    /// or null.
    /// </summary>
    private UnlockableObjectInfo CheckForUnlockedHero()
	{
		var infos = HeroManager.Instance.Infos;
		UnlockableObjectInfo info = null;
		for (int i = 0; i < infos.Length; i++)
		{
			if (infos[i].Status == UnlockableObjectInfo.StatusType.AvailableForPurchase)
			{
				if (infos[i].shopItem.spentStat.Equals("Soulgems"))
				{
					continue;
				}

				var sucess = ShopManager.Instance.PurchaseItemSuccessful(infos[i].sid);

				if (sucess)
				{
					RewardManager.Instance.RemoveTokenFromPools(infos[i].TokenName);
					info = infos[i];
				}
			}
		}

		return info;
	}

	#endregion
}
