/*
 * Fills the mission tabs from ChallengeManager's current challenges, shows the experience bar, and
 * plays completion animations one mission at a time. Refresh writes each tab's texts and queues
 * missions that are complete but not yet rewarded. AnimateCompleteMissions starts the first queued
 * animation and moves that tab to the end of the list; once the queue is empty, it rewrites the
 * texts and opens a pending reward popup. The isAnimating and closeAfterAnims flags and the tab
 * colliders are shared by these steps, so tab input is blocked and a close request waits until
 * CloseAfterAnimations finds the queue empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataForMissionsPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; TaskTabExpansion reads isAnimating through the Instance property.
    /// </summary>
    static DataForMissionsPanel instance;
    public UILabel currentLevelBigNr;
    public UISprite experienceBarSprite;
    public UILabel numericXPProgressLabel;
    public Collider[] tabColliders;
    public TaskTabExpansion tabExpansion;
    private ChallengeManager challengeManagerInstance;
    public GiftPopupHandler popupHandler;
    /// <summary>
    /// Set by ShowReward and cleared once the gift popup has been opened.
    /// </summary>
    public bool shouldShowReward;
    /// <summary>
    /// Set when ClosePanel is called mid-animation; CloseAfterAnimations closes the panel when it
    /// finds this set and the queue empty.
    /// </summary>
    public bool closeAfterAnims;
    /// <summary>
    /// True from the start of a completion animation until CloseAfterAnimations; while it is true,
    /// the tab colliders stay off.
    /// </summary>
    public bool isAnimating;

    private int currentExperience;
    private int nextLevelExperience;
    /// <summary>
    /// Baseline that AddToCurrentXP adds its amount onto; RefreshTopBar sets it to the current
    /// experience.
    /// </summary>
    private int oldExperience;

    /// <summary>
    /// Tab views indexed like CurrentChallenges, so challenge i is shown by missionInfos[i];
    /// reordered by AnimateCompleteMissions and renumbered by SetNewMissionOrder.
    /// </summary>
    public List<MissionTabInfo> missionInfos = new List<MissionTabInfo>();
    public float[] missionYpositions = { 0, 350, 700 };

    /// <summary>
    /// Tabs waiting for their completion animation, taken from the front one per
    /// AnimateCompleteMissions call.
    /// </summary>
    List<MissionTabInfo> completeMissions = new List<MissionTabInfo>();
    public string playerRewardId = string.Empty;

    public static DataForMissionsPanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Refresh runs before the tabs close so that completed missions are queued and their
        // animation starts first; the colliders are turned back on only while none runs.
        Refresh();
        tabExpansion.CloseAllTabs(true);  
        ChangeCollidersState(!isAnimating);
    }

    public void Refresh()
    {
        if (challengeManagerInstance == null)
        {
            challengeManagerInstance = ChallengeManager.Instance;
        }

        RefreshTopBar();
        for (int i = 0; i < challengeManagerInstance.CurrentChallenges.Count; i++)
        {
            CompleteMissionStats(i);
        }
        AnimateCompleteMissions();
    }

    public void CompleteMissionStats(int missionNr)
    {
        // The challenge text must have at least two lines: the first is used as a localization key
        // and the second as the progress text, since index 1 is read below.
        var missionInfo = challengeManagerInstance.CurrentChallenges[missionNr].ToString().Split(new char[] { '\n' });
        string description;
        // A finished but unrewarded challenge is marked complete and its tab queued for animation,
        // and its title gets no progress suffix.
        if (challengeManagerInstance.CurrentChallenges[missionNr].IsCompleteNotRewarded)
        {
            challengeManagerInstance.CurrentChallenges[missionNr].MarkComplete();
            completeMissions.Add(missionInfos[missionNr]);
            description = Localization.Get(missionInfo[0]);
        }
        else
        {
            // Unfinished missions get the progress line appended inside an NGUI color tag.
            description = Localization.Get(missionInfo[0]) + " [EAFF32](" + missionInfo[1] + ")[-]";
        }

        // The localized title is a format string whose {0} receives the significant task's target
        // value.
        missionInfos[missionNr].challenge.text = string.Format(description,
            challengeManagerInstance.CurrentChallenges[missionNr].SignificantTask.TargetValue.ToString());

        missionInfos[missionNr].remainingTasks.text = missionInfo[1];

        missionInfos[missionNr].missionExperience.text =
            challengeManagerInstance.currentChallenges[missionNr].SignificantReward.value.ToString();

        int skipCost = challengeManagerInstance.GetSkipCost(missionNr);
        // A skip cost of 0 shows the localized free label instead of a number.
        if (skipCost != 0)
        {
            missionInfos[missionNr].skippingCost.text = skipCost.ToString();
        }
        else
        {
            missionInfos[missionNr].skippingCost.text = Localization.Get("FREE_KEY");
        }
    }

    /// <summary>
    /// Only records the reward; the popup opens at the end of AnimateCompleteMissions, once no
    /// completion remains queued.
    /// </summary>
    public void ShowReward(string rewardID)
    {
        playerRewardId = rewardID;
        shouldShowReward = true;
    }

	void ChangeCollidersState(bool active)
	{
		for(int i = 0, cnt = tabColliders.Length; i < cnt; i++)
		{
			tabColliders[i].enabled = active;
		}
	}

    /// <summary>
    /// Handles at most one queued mission per call. RemoveAt uses missionNumber as the list index,
    /// so each tab's number must equal its position, which SetNewMissionOrder restores. For
    /// example, with tabs 0, 1, 2 and tab 0 completed, the list becomes 1, 2, 0.
    /// </summary>
    public void AnimateCompleteMissions()
    {
        if (completeMissions.Count > 0)
        {
            isAnimating = true;
            ChangeCollidersState(false);
            completeMissions[0].DoCompleteAnimation();
            var oldMission = completeMissions[0];

            missionInfos.RemoveAt(completeMissions[0].missionNumber);
            missionInfos.Add(oldMission);

            completeMissions.RemoveAt(0);
        }
        else
        {
            // With nothing queued, every tab is refilled from the current challenges in list
            // order.
            for (int i = 0; i < challengeManagerInstance.CurrentChallenges.Count; i++)
            {
                CompleteMissionStats(i);
            }

            if (shouldShowReward)
            {
                popupHandler.rewardId = playerRewardId;
                popupHandler.gameObject.SetActive(true);
                shouldShowReward = false;
            }
        }
    }

    /// <summary>
    /// Renumbers each tab by its list position, writes the same order into the slide components and
    /// the expansion's tabs array, then tweens all tabs up.
    /// </summary>
    public void SetNewMissionOrder(MissionTabInfo lastAnimatedMission)
    {
        for (int i = 0; i < missionInfos.Count; i++)
        {
            missionInfos[i].missionNumber = i;
            missionInfos[i].slideComponent.tabNumber = i;
            tabExpansion.tabs[missionInfos[i].missionNumber] = missionInfos[i].gameObject;
        }

        TweenMissionsUp();
    }

    public void TweenMissionsUp()
    {
        for (int i = 0; i < missionInfos.Count; i++)
        {
            missionInfos[i].TweenUp();
        }
    }

    public void RefreshTopBar()
    {
        currentExperience = StatsManager.GetStat("ExperiencePoints");
        nextLevelExperience = PlayerLevelManager.Instance.NextLevelExperienceRequirement;
        oldExperience = currentExperience;

        numericXPProgressLabel.text = currentExperience + " / " + nextLevelExperience + " XP";
        experienceBarSprite.fillAmount = currentExperience / (float)nextLevelExperience;
        // The big level number comes from the ScoreMultiplier stat.
        currentLevelBigNr.text = StatsManager.GetStat("ScoreMultiplier").ToString();
    }

    /// <summary>
    /// Shows oldExperience + amount. When that reaches the requirement, the requirement and level
    /// are read again and the baseline becomes -amount, so later calls count from the new level.
    /// E.g. with baseline 900 and requirement 1000, amount 150 gives 1050 and a level-up; then
    /// amount 200 shows 50.
    /// </summary>
    public void AddToCurrentXP(int amount, int finalAmount)
    {
        int realXP = oldExperience + amount;
        if (realXP >= nextLevelExperience)
        {
            nextLevelExperience = PlayerLevelManager.Instance.NextLevelExperienceRequirement;
            currentLevelBigNr.text = StatsManager.GetStat("ScoreMultiplier").ToString();
            oldExperience = -amount;
        }
        
        experienceBarSprite.fillAmount = realXP / (float)nextLevelExperience;
        numericXPProgressLabel.text = realXP + " / " + nextLevelExperience + " XP";
    }

    /// <summary>
    /// If CanSkipMission allows it, the tab is queued like a completed mission. Otherwise the
    /// gem-pack box asks for the shortfall: a cost of 30 with 10 gems asks for 20.
    /// </summary>
    public void SkipMission(MissionTabInfo mission)
    {
        if (challengeManagerInstance.CanSkipMission(mission.missionNumber))
        {
            completeMissions.Add(mission);
            AnimateCompleteMissions();
        }
        else 
        {
            var costOfSkip = challengeManagerInstance.GetSkipCost(mission.missionNumber) - StatsManager.GetStat("Soulgems");
            UIUtil.Instance.ShowPacksMessagebox(UIUtil.TypeOfIAPPacks.GemPacks, costOfSkip);            
            AudioManager.instance.PlayErrorSound();
        }
    }

    /// <summary>
    /// Ends the animating state and re-enables the tabs, then carries out a deferred close once
    /// nothing remains queued.
    /// </summary>
    public void CloseAfterAnimations()
    {
        isAnimating = false;
        ChangeCollidersState(true);

        if (completeMissions.Count == 0 && closeAfterAnims)
        {    
            ClosePanel();
        }
    }

    public void ClosePanel()
    {
        // A close request made during animations is deferred until the last one has ended.
        if (completeMissions.Count > 0 || isAnimating)
        {
            closeAfterAnims = true;
            return;
        }

        // Returns to the game-ended state if that was the previous state, otherwise to the main
        // menu.
        if (GameStateManager.Instance.PreviousState is GameEndedState)
        {
            GameStateManager.Instance.SwitchState(new GameEndedState());
        }
        else
        {
            GameStateManager.Instance.SwitchState(new MainMenuState());
        }

        Time.timeScale = 1;
        closeAfterAnims = false;

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ui:missions");
    }
}
