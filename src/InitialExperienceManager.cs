/*
 * Guides the player's first session as a small state machine whose step is saved in the
 * InitialExperienceState stat, so progress survives restarts. ResetInitialExperience reads the
 * saved step and turns the component off once it has reached Finished. On FirstRun it also hides
 * the menu, blocks kill rewards, loads the initial missions and turns daily challenges off.
 * FixedUpdate then moves through the steps as the tutorial completes and the game state changes,
 * until daily challenges come back and the component disables itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;

public class InitialExperienceManager : MonoBehaviour
{
	/// <summary>
	/// The saved int is compared with Finished by value, so any value at or above it counts as
	/// done.
	/// </summary>
	public enum ExperienceState
	{
		FirstRun,
		TutorialRunFinished,
		ShopHighlighted,
		GiftedPlayer,
		Finished
	}
	
	public const string EXPERIENCE_STATE_STAT = "InitialExperienceState";
	
	private const string CHEST_ID = "SI_SILVERCHEST";
	private const string ASTRID_TOKEN_REWARD_ID = "L_LOTTERY7";
	
	public List<string> initialMissions;
	
	public ExperienceState state;
	
	private UIAnchor playAnchor;
	private float initialPlayAnchorOffset;
	
	private UIUtil uiUtil;
	private ChallengeManager challengeManager;
	private GameStateManager stateManager;
	
	private static InitialExperienceManager instance;
	
	public static InitialExperienceManager Instance { get { return instance; } }
	
	public void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		uiUtil = UIUtil.Instance;
		challengeManager = ChallengeManager.Instance;
		stateManager = GameStateManager.Instance;
		
		ResetInitialExperience();
	}
	
	public void ResetInitialExperience()
	{
		state = (ExperienceState) StatsManager.GetStat(EXPERIENCE_STATE_STAT);

		if (StatsManager.GetStat(EXPERIENCE_STATE_STAT) >= (int) ExperienceState.Finished)
		{
			enabled = false;
			return;
		}
		
		playAnchor = uiUtil.mainMenu.playButtonAnchor;
		
		if (state == ExperienceState.FirstRun) //not yet started the first run, keep menu hidden
		{
			PlayerPrefs.SetInt("IS_FIRST_ENTER",1);
			CollisionManager.instance.canRewardForEnemeyKill = false;
			EnableMainMenu(false);
			DisableUI();
			SetInitialMissions();
			DeactivateDaily();
			StatsManager.SetStat("TutorialDone", 0);
		}
	}
	
	
	
	void FixedUpdate ()
	{
		switch (state)
		{
			case ExperienceState.FirstRun:
				// Polls the TutorialDone stat every physics step; ResetInitialExperience sets it
				// to 0 on FirstRun.
				if (StatsManager.GetStat("TutorialDone") > 0)
				{
					Instance.EnableMainMenu(true);		
					DisplayMissionHint();
					challengeManager.ActivateMissionsAfterTutorial();
					CollisionManager.instance.canRewardForEnemeyKill = true;
					SetState(ExperienceState.TutorialRunFinished);
					UIUtil.SetPanelActive("TutorialPanel", false);
				}	
				break;
			case ExperienceState.TutorialRunFinished:
				// The state goes to ShopHighlighted after a game ends, or straight to GiftedPlayer
				// if the main menu shows first.
				if (stateManager.State is GameEndedState)
				{
					SetShopHighlight();
					SetState(ExperienceState.ShopHighlighted);
				}
				else if (stateManager.State is MainMenuState) //skip GameEnded if clicked play again
				{
					SetState(ExperienceState.GiftedPlayer);
				}
				break;
			case ExperienceState.ShopHighlighted:
				if (stateManager.State is MainMenuState)
				{
					SetState(ExperienceState.GiftedPlayer);
				}
				break;
			// GiftedPlayer lasts a single step: daily challenges return and the state is saved as
			// Finished.
			case ExperienceState.GiftedPlayer:
				ActivateDaily();
				SetState(ExperienceState.Finished);
				break;
			case ExperienceState.Finished:
				enabled = false;
				break;
		}
	}
	
	public void EnableMainMenu(bool isVisible)
	{
		uiUtil.mainMenu.noUIHolder.SetActive(isVisible);

		if(isVisible)
		{	
			playAnchor.relativeOffset.y = initialPlayAnchorOffset;
			
			playAnchor.enabled = true;
		}
		else
		{	
			// Hiding saves the current y offset and moves the anchor to 0.1, and showing restores
			// the saved offset, so a show before any hide sets it to 0.
			initialPlayAnchorOffset = playAnchor.relativeOffset.y;

			playAnchor.relativeOffset.y = 0.1f;
			
			playAnchor.enabled = true;
		}
	}
	
	public void SkipTutorial()
	{
		StatsManager.SetStat("TutorialDone", 1);
		
		Instance.EnableMainMenu(true);		
		UIUtil.SetPanelActive("TutorialPanel", false);
		
		challengeManager.ActivateMissionsAfterTutorial();
		CollisionManager.instance.canRewardForEnemeyKill = true;
		
		// Jumps straight to Finished, skipping the shop-highlight and gift steps; FixedUpdate then
		// disables the component.
		SetState(ExperienceState.Finished);
		ActivateDaily();
	}
	
	private void SetShopHighlight()
	{
		EndScreenController.Instance.buttonRipple.enabled = true;
	}
	
	private void ActivateDaily()
	{
		challengeManager.EnableDaily();
	}
	
	private void DisplayMissionHint()
	{
		if (GameStateManager.Instance.State is GameRunningState)
		{
			DropdownMessageBox.instance.AddToQueue(Localization.Get("S_MISSIONS_HINT"), DropdownMessageBox.DropdownType.message, string.Empty);
		}
	}
	
	private void DeactivateDaily()
	{
		challengeManager.DisableDaily();
	}
	
	private void DisableUI()
	{
		uiUtil.mainMenu.noUIHolder.SetActive(false);
	}
	
	private void SetInitialMissions()
	{
		challengeManager.SetMissions(initialMissions);
	}
	
	private void SetState(ExperienceState newState)
	{
		// The stat is written before the field, so a later reset reads this same step.
		StatsManager.SetStat(EXPERIENCE_STATE_STAT, (int) newState);
		state = newState;
	}
}
