/*
 * Keeps the player's regular missions, the daily challenge and the achievements in step with stat
 * changes, and moves the daily between available, awaiting reward, cooldown and not available.
 * Awake subscribes HandleStatEvent to stat changes, and Start runs Initialize, which loads tasks
 * first because missions, dailies and achievements each Load against that task array. Daily
 * progression needs server time: until TimeManager has updated, the work is deferred to its
 * onTimeInitialized event. Midnight, regained focus and explicit refreshes rerun it. Mission pools
 * keyed by pool name supply random replacements for completed missions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChallengeManager : MonoBehaviour
{
    const string S_NO_DAILY = "S_NO_DAILY";
    public const string MESSAGE_DAYLYCOMPLETE = "COMPLETE_IN_KEY";
    public const string MESSAGE_DAILYCOMEBACK = "COME_BACK_IN_KEY";

    /// <summary>
    /// Target size of the regular mission list. InitializeMissions draws random missions only for
    /// the gap between this count and the missions already marked Active.
    /// </summary>
    public const int NO_CHALLENGES = 3;

    static ChallengeManager instance;

    /// <summary>
    /// Live mission list. InitializeMissions and SetMissions replace it whole, while
    /// ReplaceCompletedMisson removes one entry and appends a new one.
    /// </summary>
    [HideInInspector]
    public List<Challenge> currentChallenges = new List<Challenge>();

    [HideInInspector]
    public Challenge[] dailyChallenges;
    public Achievement[] achievements;

    Task[] tasks;
    Repository<Mission> missionRepository;
    Repository<Task> taskRepository;
    Repository<Challenge> challengeRepository;
    Repository<Challenge> dailyRepository;
    Repository<Achievement> achievementRepository;
    /// <summary>
    /// Missions grouped by their pool field. ActivateRandomChallenge draws from the pool named by
    /// PlayerLevelManager.Instance.MissionPool.
    /// </summary>
    Dictionary<string, WeightedObjectPool<Mission>> missionPools;
    /// <summary>
    /// Next daily reset moment. GetDailyChallengeTime and CheckForMidnight both count down to it.
    /// </summary>
    DateTime defaultResetTime;
    DailyChallengeState dailyChallengeState;

    [Beebyte.Obfuscator.Skip]
    public enum DailyChallengeState
    {
        Available,
        AwaitingReward,
        Cooldown,
        NotAvailable
    }

    public bool dailyCompleteNotShown = false;

    public static ChallengeManager Instance
    {
        get
        {
            return instance;
        }
    }

    public List<Challenge> CurrentChallenges
    {
        get
        {
            return currentChallenges;
        }
    }

    /// <summary>
    /// Indexed by the streak progression, so advancing the streak makes this return the next day's
    /// challenge.
    /// </summary>
    public Challenge CurrentDaily
    {
        get
        {
			return dailyChallenges[NGUIMath.ClampIndex(StatsManager.GetStat("DailyStreakProgression"), dailyChallenges.Length)];
        }
    }

    public bool HasCompleteMission
    {
        get;
        set;
    }

    public bool ShouldResetDaily
    {
        get;
        private set;
    }

    public bool FreeSkipAvailable
    {
        get;
        private set;
    }

    /// <summary>
    /// Sets the static instance and subscribes to stat changes before Start loads any data.
    /// </summary>
    void Awake()
    {
        instance = this;
        HasCompleteMission = false;
        StatsManager.RegisterStatObserver(HandleStatEvent);
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Tasks must be loaded before missions, dailies and achievements bind to them, and the daily
    /// array must be filled before ActivateDaily indexes it.
    /// </summary>
    public void Initialize()
    {
        InitializeTasks();
        InitializeMissions();
        InitializeDaily();
        InitializeAchievements();
        ActivateDaily();
        EvaluateFreeSkip();
    }

    /// <summary>
    /// Reactivates, with argument true, only the missions whose interruptedBy is set.
    /// </summary>
    public void ResetSessionMissions()
    {
        for (int i = 0; i < currentChallenges.Count; ++i)
        {
            if (currentChallenges[i].interruptedBy != null)
            {
                currentChallenges[i].Activate(true);
            }
        }
    }

    public delegate void InitializedAchievements();

    public static event InitializedAchievements OnInitializedAchievements;

    /// <summary>
    /// Lets each mission refresh its awaiting-reward state, then resets every mission that is
    /// complete or complete but unrewarded.
    /// </summary>
    public void ForceComplete()
    {
        for (int i = 0; i < CurrentChallenges.Count(); ++i)
        {
            CurrentChallenges[i].CheckIfAwaitingReward();
            HasCompleteMission = false;
            if (CurrentChallenges[i].IsComplete || CurrentChallenges[i].IsCompleteNotRewarded)
            {
                CurrentChallenges[i].Reset();
            }
        }
    }

    /// <summary>
    /// Returns true if any mission is complete or complete but unrewarded after refreshing its
    /// state. An empty list gives false.
    /// </summary>
    public bool HasCompletedMissions()
    {
        bool _hasCompleteMission = false;
        for (int i = 0; i < CurrentChallenges.Count(); ++i)
        {
            CurrentChallenges[i].CheckIfAwaitingReward();
            if (CurrentChallenges[i].IsComplete || CurrentChallenges[i].IsCompleteNotRewarded)
            {
                _hasCompleteMission = true;
            }
        }
        return _hasCompleteMission;
    }


    /// <summary>
    /// A free skip is allowed once per absolute server day. With LastFreeSkipUsedDay at 100, day
    /// 100 gives false and day 101 gives true. Until server time is known, the value stays false
    /// and this method resubscribes itself; removing before adding keeps a single subscription
    /// however often it runs.
    /// </summary>
    void EvaluateFreeSkip()
    {
        FreeSkipAvailable = false;
        int _lastFreeSkipTime = StatsManager.GetStat("LastFreeSkipUsedDay");
        int _time = 0;

        if (!TimeManager.Instance.SuccessfullyUpdatedTime)
        {
            TimeManager.Instance.onTimeInitialized -= EvaluateFreeSkip;
            TimeManager.Instance.onTimeInitialized += EvaluateFreeSkip;
        }
        else
        {
            _time = TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime);
            if (_time - _lastFreeSkipTime >= 1)
            {
                FreeSkipAvailable = true;
            }
        }
    }

    /// <summary>
    /// Activates the daily at the streak index, limited by NGUIMath.ClampIndex to the array length.
    /// </summary>
    void ActivateDaily()
    {
        int _index = NGUIMath.ClampIndex(StatsManager.GetStat("DailyStreakProgression"), dailyChallenges.Length);

        Challenge _daily = dailyChallenges[_index];
        _daily.Activate(false);
    }

    [Beebyte.Obfuscator.Skip]
    void InitializeTasks()
    {
        taskRepository = new Repository<Task>();
        taskRepository.LoadItemsFromFile("tasks", AssetBundleManager.Instance.fileType);
        tasks = taskRepository.GetItems();
    }

    [Beebyte.Obfuscator.Skip]
    void InitializeAchievements()
    {
        achievementRepository = new Repository<Achievement>();
        achievementRepository.LoadItemsFromFile("achievements", AssetBundleManager.Instance.fileType);
        achievements = achievementRepository.GetItems();
        for (int i = 0; i < achievements.Length; i++)
        {
            achievements[i].Load(tasks);
            achievements[i].Activate(false);
        }
        if (OnInitializedAchievements != null)
        {
            OnInitializedAchievements();
        }
    }

    [Beebyte.Obfuscator.Skip]
    void InitializeMissions()
    {
        missionRepository = new Repository<Mission>();
        missionRepository.LoadItemsFromFile("challenges", AssetBundleManager.Instance.fileType);
        missionPools = new Dictionary<string, WeightedObjectPool<Mission>>();

        List<Mission> _missions = missionRepository.GetItems().ToList();
        for (int i = 0; i < _missions.Count; i++)
        {
            _missions[i].Load(tasks);
            if (!missionPools.ContainsKey(_missions[i].pool))
            {
                missionPools.Add(_missions[i].pool, null);
            }
        }
        // The keys are copied first, because assigning into the dictionary while enumerating Keys
        // would invalidate the enumerator.
        string[] _pools = missionPools.Keys.ToArray();
        foreach (string _key in _pools)
        {
            missionPools[_key] = new WeightedObjectPool<Mission>(_missions.Where(x => x.pool == _key).ToArray());
        }

		// Missions loaded as Active stay current and the list is topped up to NO_CHALLENGES. For
		// example, one active mission leads to two random draws.
		List<Challenge> _challenges = _missions.Where(x => x.state == Challenge.ChallengeState.Active).Cast<Challenge>().ToList();
		int _activeChallenges = _challenges.Count;
		for (int i = 0; i < NO_CHALLENGES - _activeChallenges; ++i)
		{
			_challenges.Add(ActivateRandomChallenge());
		}

		currentChallenges = _challenges;
    }

    /// <summary>
    /// Draws from the current pool until an Inactive mission comes up, then activates it. When the
    /// pool holds no Inactive mission, each drawn mission that is neither Active nor in
    /// currentChallenges is reset before the state check.
    /// </summary>
    private Challenge ActivateRandomChallenge()
    {
        bool _resetPool = missionPools[PlayerLevelManager.Instance.MissionPool].GetItems().Where(x => x.state == Challenge.ChallengeState.Inactive).Count() == 0;
		Challenge _rand = null;
		do
		{
            _rand = missionPools[PlayerLevelManager.Instance.MissionPool].ExtractRandomObject();
            if (_resetPool && _rand.state != Challenge.ChallengeState.Active && !currentChallenges.Contains(_rand))
            {
				_rand.Reset();
            }
		}
		while (_rand.state != Challenge.ChallengeState.Inactive);

        _rand.Activate(false);

		return _rand;
	}

    /// <summary>
    /// Resets every current mission, then builds the list from the ids in the given order. An id
    /// with no match adds null, since List.Find returns the default value. The new missions are not
    /// activated here.
    /// </summary>
    public void SetMissions(List<string> missionIDs)
    {
        List<Mission> _missions = missionRepository.GetItems().ToList();

        for (int i = 0; i < CurrentChallenges.Count(); ++i)
        {
            CurrentChallenges[i].Reset();
        }

        List<Challenge> _challenges = new List<Challenge>();
        for (int i = 0; i < missionIDs.Count; i++)
        {
            Challenge _mission = _missions.Find(x => x.id == missionIDs[i]);
            _challenges.Add(_mission);
        }

        currentChallenges = _challenges;
    }

    public void ActivateMissionsAfterTutorial()
    {
        for (int i = 0; i < CurrentChallenges.Count(); ++i)
        {
            CurrentChallenges[i].Reset();
            CurrentChallenges[i].Activate(false);
        }
    }


    /// <summary>
    /// The daily starts NotAvailable, and only InitializeDailyProgression can open it.
    /// </summary>
    void InitializeDaily()
    {
        dailyChallengeState = DailyChallengeState.NotAvailable;
        
        InitializeDailyData();
        TryInitializeDailyProgression();
    }

    [Beebyte.Obfuscator.Skip]
    void InitializeDailyData()
    {
        dailyRepository = new Repository<Challenge>();
        dailyRepository.LoadItemsFromFile("daily", AssetBundleManager.Instance.fileType);
        dailyChallenges = dailyRepository.GetItems();
        for (int i = 0; i < dailyChallenges.Length; i++)
        {
            dailyChallenges[i].Load(tasks);
        }
    }

    /// <summary>
    /// Runs only when the network is reachable, TutorialDone is nonzero and InitialExperienceState
    /// is above 1; otherwise the state is left unchanged. Without server time, it subscribes the
    /// handler and requests an update. The provisional reset time uses the device's local date
    /// until server time replaces it.
    /// </summary>
    void TryInitializeDailyProgression()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable && StatsManager.GetStat("TutorialDone") != 0 && StatsManager.GetStat("InitialExperienceState") > 1)
        {
            defaultResetTime = DateTime.Today.Date.AddDays(1);
            if (!TimeManager.Instance.SuccessfullyUpdatedTime)
            {
                TimeManager.Instance.onTimeInitialized += InitializeDailyProgression;
                TimeManager.Instance.UpdateTime();
            }
            else
            {
                InitializeDailyProgression();
            }
        }
    }

    /// <summary>
    /// Also removes a pending time callback, so a late time update cannot reopen the daily.
    /// </summary>
    public void DisableDaily()
    {
        dailyChallengeState = DailyChallengeState.NotAvailable;
        TimeManager.Instance.onTimeInitialized -= InitializeDailyProgression;
    }

    public void EnableDaily()
    {
        TryInitializeDailyProgression();
    }

    public void InitializeDailyProgression()
    {
        // Unsubscribing first makes the handler run once for each time update it was subscribed
        // for.
        TimeManager.Instance.onTimeInitialized -= InitializeDailyProgression;
        InitializeDefaultResetTime();

        // Same absolute server day as the last completion means today's daily is done, so wait for
        // midnight; a daily still awaiting its reward keeps waiting for it.
        if (StatsManager.GetStat("LastDailyCompleteDay") == TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime))
        {
            if (dailyChallengeState != DailyChallengeState.AwaitingReward)
            {
                dailyChallengeState = DailyChallengeState.Cooldown;
            }
        }
        else if (StatsManager.GetStat("LastDailyCompleteDay") + 1 == TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime) || StatsManager.GetStat("DailyStreakProgression") == 0)
        {
			// The daily opens if it was completed yesterday or there is no streak yet. A streak
			// that has reached 5 counts once toward AC_DailyStreaks and restarts from zero.
			if (StatsManager.GetStat("DailyStreakProgression") >= 5)
            {
                StatsManager.IncStat("AC_DailyStreaks", 1, false);
                ResetDailyProgress();
            }

            dailyChallengeState = DailyChallengeState.Available;
        }
        else if (StatsManager.GetStat("DailyStreakProgression") == 0)
        {
			dailyChallengeState = DailyChallengeState.Available;
        }
        else
        {
            // A gap of more than one day breaks the streak: progress drops to zero and the daily
            // becomes Available.
            ResetDailyProgress();
        }

        if (dailyChallengeState == DailyChallengeState.Available)
        {
            // For a newly available daily, the done flag, checkpoints and daily are cleared, then
            // the daily is activated so HandleStatEvent evaluates it.
            StatsManager.SetStat("DailyMissionDone", 0, false);
            DailyCheckpointManager.Instance.Reset();
            CurrentDaily.Reset();
            CurrentDaily.Activate(false);
        }

        // Listeners are notified on every pass, including cooldown and broken-streak outcomes.
        if (OnRefreshedDaily != null)
        {
            OnRefreshedDaily();
        }
    }

    public static event System.Action OnRefreshedDaily;

    public void TestMissionsCompleted()
    {
        for (int i = 0; i < currentChallenges.Count; i++)
        {
            currentChallenges[i].ForceComplete();
        
        }
    }

    /// <summary>
    /// If the special reward's stat is already above zero, this records SpecialDailyAcquired, which
    /// makes IsTodaySpecial return false.
    /// </summary>
    public void ResetDailyProgress()
    {
		StatsManager.SetStat("DailyStreakProgression", 0, false);
        StatsManager.SetStat("AC_DailyStreakProgression", 0, false);
        StatsManager.SetStat("DailyMissionDone", 0, false);
        if (StatsManager.GetStat(RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD").affectedStat) > 0)
        {
            StatsManager.SetStat("SpecialDailyAcquired", 1, false);
        }
        DailyCheckpointManager.Instance.Reset();
        dailyChallengeState = DailyChallengeState.Available;
        ShouldResetDaily = false;
    }

    /// <summary>
    /// Midnight after the server date, so the countdown follows server time rather than the device
    /// clock.
    /// </summary>
    void InitializeDefaultResetTime()
    {
        defaultResetTime = TimeManager.Instance.ServerTime.Date.AddDays(1);
    }

    /// <summary>
    /// A completed daily waits for its reward. This saves today's absolute day and a streak
    /// advanced by one, mirrored into AC_DailyStreakProgression.
    /// </summary>
    void CheckIfDailyIsComplete(Challenge daily)
    {
        if (daily.IsComplete)
        {
            dailyChallengeState = DailyChallengeState.AwaitingReward;
            StatsManager.SetStat("LastDailyCompleteDay", TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime), false);
            StatsManager.IncStat("DailyStreakProgression", 1, false);
            StatsManager.SetStat("AC_DailyStreakProgression", StatsManager.GetStat("DailyStreakProgression"), false);
        }
    }

    /// <summary>
    /// Outside Available, the streak has already advanced, so this compares one day back: streak 3
    /// awaiting reward checks day 2. The special day is the integer before the first comma of the
    /// special reward's prefabName.
    /// </summary>
    public bool IsTodaySpecial()
    {
        bool _hasAlreadyAcquired = StatsManager.GetStat("SpecialDailyAcquired") > 0 ? true : false;

        int _currentStreakProgression;
        if (instance.DailyState == DailyChallengeState.Available)
        {
            _currentStreakProgression = StatsManager.GetStat("DailyStreakProgression");
        }
        else
        {
            _currentStreakProgression = StatsManager.GetStat("DailyStreakProgression") - 1;
        }
        int _dayDeclaredSpecial = int.Parse(RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD").prefabName.Split(',')[0]);

        if (!_hasAlreadyAcquired && _currentStreakProgression == _dayDeclaredSpecial)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses streak minus one because completion already advanced it: streak 3 with five dailies
    /// gives index 2. At streak 0 the C# remainder is -1, so nothing is given. A daily pays out
    /// only if it is complete and AwaitingReward, then moves to Cooldown so it pays once.
    /// </summary>
    public void GiveRewardIfDailyDoneThisRun()
    {
        int _index = (StatsManager.GetStat("DailyStreakProgression") - 1) % dailyChallenges.Length;
        if (_index >= 0)
        {
            Challenge _daily = dailyChallenges[_index];
            if (_daily.IsComplete && dailyChallengeState == DailyChallengeState.AwaitingReward)
            {
                
                if (IsTodaySpecial())
                {
                    RewardManager.Instance.GetRewardById("SPECIAL_DAILY_REWARD").Give(true);
                    GameAnalyticsSDK.Events.GA_Design.NewEvent("thorque_unlocked");
                }
                else
                {
                    _daily.GiveReward();
                }
                GameAnalyticsSDK.Events.GA_Design.NewEvent(String.Format("daily_complete:day_{0}", _index));
                dailyChallengeState = DailyChallengeState.Cooldown;
            }
        }
    }

	/// <summary>
	/// Each stat id goes to the active missions, to the daily at streak modulo the daily count
	/// (only while it is Active and Available), and to every active achievement. A mission reaching
	/// AwaitingReward sets HasCompleteMission.
	/// </summary>
	public void HandleStatEvent(string id)
	{
		if (CurrentChallenges.Count != 0)
		{
			for (int i = 0; i < CurrentChallenges.Count; ++i)
			{
				Challenge _challenge = CurrentChallenges[i];

				if (_challenge.state == Challenge.ChallengeState.Active)
				{
					bool _wasComplete = _challenge.state == Challenge.ChallengeState.Complete;
					_challenge.Evaluate(id);
					if (!_wasComplete && _challenge.state == Challenge.ChallengeState.AwaitingReward)
					{
						HasCompleteMission = true;
					}
				}
			}
		}

		if (dailyChallenges.Length != 0)
		{
			int _index = StatsManager.GetStat("DailyStreakProgression") % dailyChallenges.Length;
			Challenge _daily = dailyChallenges[_index];
			if (_daily.state == Challenge.ChallengeState.Active && dailyChallengeState == DailyChallengeState.Available)
			{
				if (_daily.Evaluate(id))
				{
					CheckIfDailyIsComplete(_daily);
				}
			}
		}

		if (achievements.Length != 0)
		{
			for (int i = 0; i < achievements.Length; ++i)
			{
				if (achievements[i].state == Challenge.ChallengeState.Active)
				{
					achievements[i].Evaluate(id);
				}
			}
		}
	}

	/// <summary>
	/// Only a complete mission is paid and replaced. Its replacement goes to the end of the list,
	/// so later missions shift down one index.
	/// </summary>
	public void ReplaceCompletedMisson(int index)
	{
		if (currentChallenges[index].IsComplete)
		{
			currentChallenges[index].GiveReward();
			currentChallenges.RemoveAt(index);
			currentChallenges.Add(ActivateRandomChallenge());
		}
	}

    /// <summary>
    /// Returns an empty string while NotAvailable. Hours are counted in total, so 25 hours show as
    /// 25:00:00. Once the reset moment has passed, it shows 00:00:00 and calls RefreshDaily.
    /// </summary>
    public string GetDailyChallengeTime()
    {
        if (DailyState == DailyChallengeState.NotAvailable)
        {
            return string.Empty;
        }

        TimeSpan _timeSpan = defaultResetTime.Subtract(TimeManager.Instance.ServerTime);
        if (_timeSpan < TimeSpan.Zero)
        {
            _timeSpan = TimeSpan.Zero;
            RefreshDaily();
        }

        return string.Format("{0:00}:{1:00}:{2:00}", (int)_timeSpan.TotalHours, _timeSpan.Minutes, _timeSpan.Seconds);
    }

    public string DailyChallengeAdvice
    {
        get
        {
            switch(dailyChallengeState)
            {
                case DailyChallengeState.Available:
                    return Localization.Get(ChallengeManager.MESSAGE_DAYLYCOMPLETE);
                case DailyChallengeState.Cooldown:
                    return Localization.Get(ChallengeManager.MESSAGE_DAILYCOMEBACK);
                // AwaitingReward shares the come-back text with Cooldown.
                case DailyChallengeState.AwaitingReward:
                    return Localization.Get(ChallengeManager.MESSAGE_DAILYCOMEBACK);
                case DailyChallengeState.NotAvailable:
                    return Localization.Get(ChallengeManager.S_NO_DAILY);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// The streak wraps at DailyStreakProgressionMax: streak 7 with a max of 5 gives 2.
    /// </summary>
    public int CurrentStreakCount
    {
        get
        {
            return StatsManager.GetStat("DailyStreakProgression") % StatsManager.GetStat("DailyStreakProgressionMax");
        }
    }

    public DailyChallengeState DailyState
    {
        get { return this.dailyChallengeState; }
    }

    /// <summary>
    /// Once server time passes defaultResetTime, clears checkpoints, moves the reset time to the
    /// next midnight and reruns daily progression, activation and the free-skip check. Returns true
    /// only in that case.
    /// </summary>
    public bool CheckForMidnight()
    {
        TimeSpan _timeSpan = defaultResetTime.Subtract(TimeManager.Instance.ServerTime);
        if (_timeSpan < TimeSpan.Zero)
        {
            DailyCheckpointManager.Instance.Reset();
            InitializeDefaultResetTime();        
            TryInitializeDailyProgression();
            ActivateDaily();
            EvaluateFreeSkip();
            return true;
        }
        return false;
    }

    /// <summary>
    /// PlayerLevel / 10 is integer division, so the factor steps every ten levels. Level 25 gives 2
    /// / 2 + 1 = 2; with a base of 10 and reward value 3, the cost is 60, truncated to int.
    /// </summary>
    public int GetSkipCost(int index)
    {
		if (FreeSkipAvailable)
		{
			return 0;
		}

		int _cost = (int)(StatsManager.GetStat("BaseSkipMissionCost") * ((StatsManager.GetStat("PlayerLevel") / 10) / 2f + 1f) * currentChallenges[index].SignificantReward.value);
		return _cost;
    }

    /// <summary>
    /// Performs the skip when Soulgems cover the cost: updates the counters, deducts the gems,
    /// marks the mission complete and returns true. A free skip also saves today's absolute day, so
    /// EvaluateFreeSkip turns it off until the next day.
    /// </summary>
    public bool CanSkipMission(int index)
    {
        int _cost = GetSkipCost(index);
		if (StatsManager.GetStat("Soulgems") >= _cost)
        {
			StatsManager.IncStat("MissionsSkipped", 1, false);
			StatsManager.IncStat("AC_MissionsSkipped", 1, false);
			StatsManager.IncStat("Soulgems", -_cost, false);
            CurrentChallenges[index].MarkComplete();
            if (FreeSkipAvailable)
            {
                StatsManager.SetStat("LastFreeSkipUsedDay", TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime), false);
                EvaluateFreeSkip();
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(String.Format("level:skip:{0}", CurrentChallenges[index].id));
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Regaining focus requests fresh server time, so days passed in the background are detected.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if(focusStatus)
        {
            RefreshDaily();
        }
    }

    /// <summary>
    /// Clearing SuccessfullyUpdatedTime makes TryInitializeDailyProgression request new server time
    /// instead of reusing the cached value, when its conditions hold.
    /// </summary>
    public void RefreshDaily()
    {
        TimeManager.Instance.SuccessfullyUpdatedTime = false;
        TryInitializeDailyProgression();
    }
}
