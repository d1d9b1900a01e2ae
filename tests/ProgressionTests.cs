/*
 * Checks missions, skips, the daily gift, the daily streak, player levels and achievements by
 * setting stats, booting and tapping through the screens. The Player helpers set up a save past
 * the tutorial before the first frame, give the game server time, and wait for a state or find a
 * component by name. Tests that need the daily gift or streak call ServerTimeKnown before booting.
 * Tests that must reach the menu on such a day set LastDayRewarded to today so the gift does not
 * take over the boot.
 */
using System;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Saves and taps the progression and economy tests share.</summary>
static class Player
{
    /// <summary>A player past the tutorial (set before the first frame, as a save would hold it).</summary>
    public static void PastTutorial()
    {
        // Unlike Runs.ToMenu, this also marks the gifted potion as given and runs no frames; the
        // caller boots with Play.
        StatsManager.SetStat("TutorialDone", 1);
        StatsManager.SetStat("InitialExperienceState", 4);
        StatsManager.SetStat("GiftedPotions", 1);
    }

    /// <summary>
    /// The game has server time: the game's server (its stand-in, up until the test ends) answered the game's
    /// time request. Other tests run offline, so the daily gift does not come up at their boot.
    /// </summary>
    public static void ServerTimeKnown()
    {
        GameServer.Start();
        TimeManager.Instance.UpdateTime();
        // Fails the test at once if the game could not update its time.
        Assert.True(TimeManager.Instance.SuccessfullyUpdatedTime);
    }

    /// <summary>
    /// The absolute day of the server's time; day-based stats are set relative to it.
    /// </summary>
    public static int Today { get { return TimeManager.GetAbsoluteDay(TimeManager.Instance.ServerTime); } }

    /// <summary>Plays on (a second a line) until the game is in state T.</summary>
    public static void RunUntil<T>() where T : State
    {
        // At most 300 seconds; the assert then fails with the state actually reached.
        for (int i = 0; i < 300 && !(GameStateManager.Instance.State is T); i++) Program.RunLine("wait 1");
        Assert.IsType<T>(GameStateManager.Instance.State);
    }

    public static T Find<T>(string name) where T : Component
    {
        // Searches active objects of type T; First throws when none has the name.
        return Object.FindObjectsOfType<T>().First(c => c.name == name);
    }
}

public class ProgressionTests : GameTest
{
    static ChallengeManager Missions { get { return ChallengeManager.Instance; } }

    static Challenge FirstOneTaskMission()
    {
        // A mission with a single task completes as soon as that task's stat reaches its target,
        // which the tests here rely on.
        return Missions.CurrentChallenges.First(c => c.tasks.Count == 1);
    }

    [Fact]
    public void ReachingAMissionTargetCompletesItAndTheMissionsScreenPaysItsExperience()
    {
        Player.PastTutorial();
        Play("wait 6");
        Challenge mission = FirstOneTaskMission();
        // Raising the task's stat by its full target completes the mission at once, and it then
        // awaits its reward.
        StatsManager.IncStat(mission.SignificantTask.stat, mission.SignificantTask.TargetValue);
        Assert.Equal(Challenge.ChallengeState.AwaitingReward, mission.state);

        Play("tap MissionsButton", "wait 3");
        Assert.IsType<MissionsState>(State);
        Assert.Equal(mission.SignificantReward.value, StatsManager.GetStat("ExperiencePoints"));
        Assert.DoesNotContain(mission, Missions.CurrentChallenges);
        // Paying removes the mission and a new one takes its place, leaving three active.
        Assert.Equal(3, Missions.CurrentChallenges.Count(c => c.state == Challenge.ChallengeState.Active));
    }

    [Fact]
    public void TheMissionTabsTakeNoTapWhileACompletedMissionAnimates()
    {
        Player.PastTutorial();
        Play("wait 6");
        Challenge mission = FirstOneTaskMission();
        // The next tab round the three: for the mission at index 2 it is Mission0.
        string other = "Mission" + (Missions.CurrentChallenges.IndexOf(mission) + 1) % 3;
        StatsManager.IncStat(mission.SignificantTask.stat, mission.SignificantTask.TargetValue);
        // The other tab is tapped half a second in, while the completed mission animates, and must
        // stay closed.
        Play("tap MissionsButton", "wait 0.5", "tap " + other, "wait 3");
        Assert.False(Player.Find<SlideDownDetailsOnClick>(other).itemIsOpen);
    }

    [Fact]
    public void ContinuingWhileTheLastMissionAnimatesLeavesTheMissionsScreenWhenItEnds()
    {
        Player.PastTutorial();
        Play("wait 6");
        Challenge mission = FirstOneTaskMission();
        StatsManager.IncStat(mission.SignificantTask.stat, mission.SignificantTask.TargetValue);
        // Settings and Back return to the menu while the mission awaits its reward. Continue then
        // enters EndGameMissionState, which gives way to the menu after three seconds.
        Play("tap SettingsButton", "wait 1", "tap Back", "wait 0.5", "tap ContinueButton");
        Assert.IsType<EndGameMissionState>(State);
        Play("wait 3");
        Assert.IsType<MainMenuState>(State);
    }

    static string Text(Challenge mission)
    {
        // Requires the description key to localize to different text, then formats that text with
        // the task's target.
        Assert.NotEqual(mission.description, Localization.Get(mission.description));
        return string.Format(Localization.Get(mission.description), mission.SignificantTask.TargetValue);
    }

    [Fact]
    public void TheMissionsScreenAndThePausePanelShowEachMissionsText()
    {
        Runs.ToMenu();
        StatsManager.SetStat("ExperiencePoints", 56);
        Play("tap MissionsButton", "wait 1");
        // The level label shows the score multiplier; the level-up test shows both becoming 2
        // together.
        Assert.Equal(StatsManager.GetStat("ScoreMultiplier").ToString(), Player.Find<UILabel>("CurrentLevelBigNr").text);
        Assert.Equal("56 / " + PlayerLevelManager.Instance.NextLevelExperienceRequirement + " XP", Player.Find<UILabel>("NumericXPProgressLabel").text);
        foreach (MissionTabInfo row in DataForMissionsPanel.Instance.missionInfos)
        {
            Challenge mission = Missions.CurrentChallenges[row.missionNumber];
            Assert.StartsWith(Text(mission), row.challenge.text);
            Assert.Equal(mission.SignificantReward.value.ToString(), row.missionExperience.text);
        }

        // The pause panel lists the same three missions in the same order.
        Play("tap Back", "wait 1", "tap PlayButton", "wait 5", "tap PauseButton");
        PausePanelData pause = Player.Find<PausePanelData>("PausePanel");
        for (int i = 0; i < 3; i++) Assert.StartsWith(Text(Missions.CurrentChallenges[i]), pause.challenges[i].text);
    }

    [Fact]
    public void AMissionShortOfItsTargetStaysActive()
    {
        Player.PastTutorial();
        Play("wait 6");
        Challenge mission = FirstOneTaskMission();
        // One short of the target, the mission stays active and pays no experience.
        StatsManager.IncStat(mission.SignificantTask.stat, mission.SignificantTask.TargetValue - 1);
        Play("tap MissionsButton", "wait 3");
        Assert.Equal(Challenge.ChallengeState.Active, mission.state);
        Assert.Equal(0, StatsManager.GetStat("ExperiencePoints"));
    }

    [Fact]
    public void SkippingAMissionCostsGemsAndReplacesIt()
    {
        Player.PastTutorial();
        StatsManager.SetStat("Soulgems", 500);
        Play("wait 6", "tap MissionsButton", "wait 1");
        Challenge mission = Missions.CurrentChallenges[0];
        int cost = Missions.GetSkipCost(0);
        Assert.True(cost > 0);
        Play("tap Skip0", "wait 3");
        Assert.Equal(500 - cost, StatsManager.GetStat("Soulgems"));
        Assert.Equal(1, StatsManager.GetStat("MissionsSkipped"));
        Assert.DoesNotContain(mission, Missions.CurrentChallenges);
    }

    [Fact]
    public void SkippingWithoutEnoughGemsOffersGemPacksInstead()
    {
        Player.PastTutorial();
        Play("wait 6", "tap MissionsButton", "wait 1");
        // Set after the screen opens, one gem is too few for the skip.
        StatsManager.SetStat("Soulgems", 1);
        Challenge mission = Missions.CurrentChallenges[0];
        Play("tap Skip0", "wait 1");
        Assert.True(UIUtil.IsPanelActive("MessageBoxPacks"));
        Assert.Equal(1, StatsManager.GetStat("Soulgems"));
        Assert.Contains(mission, Missions.CurrentChallenges);
    }

    [Fact]
    public void OneSkipADayIsFree()
    {
        Player.PastTutorial();
        Player.ServerTimeKnown();
        // Marking today's gift as given keeps it from coming up at boot, so the missions button
        // can be reached.
        StatsManager.SetStat("LastDayRewarded", Player.Today);
        Play("wait 6", "tap MissionsButton", "wait 1");
        Assert.Equal(0, Missions.GetSkipCost(0));
        Play("tap Skip0", "wait 3");
        // The free skip leaves the starting 100 gems and records today, so the next skip costs
        // gems.
        Assert.Equal(100, StatsManager.GetStat("Soulgems"));
        Assert.Equal(Player.Today, StatsManager.GetStat("LastFreeSkipUsedDay"));
        Assert.True(Missions.GetSkipCost(0) > 0);
    }

    [Fact]
    public void TheDailyGiftOpensAtBootAndTheChestSwipedToTheFrontPays()
    {
        Player.PastTutorial();
        Player.ServerTimeKnown();
        Play("wait 6");
        Assert.IsType<DailyRewardState>(State);
        Assert.Equal(Player.Today, StatsManager.GetStat("LastDayRewarded"));
        Reward[] rewards = RewardManager.Instance.DailyRewards.ToArray();
        int[] before = rewards.Select(r => StatsManager.GetStat(r.affectedStat)).ToArray();
        // Swipes chest 1 to the front and taps twice to open and take it; only rewards[1] is paid.
        Play("wait 3", "left", "wait 2", "tap Button", "wait 8", "tap Button", "wait 8");
        Assert.Equal(before[1] + rewards[1].value, StatsManager.GetStat(rewards[1].affectedStat));
        Assert.Equal(DailyChestInfo.ChestType.front, Player.Find<DailyChestInfo>("Chest1").typeOfChest);
    }

    [Fact]
    public void TheDailyGiftComesOnceADay()
    {
        Player.PastTutorial();
        Player.ServerTimeKnown();
        Play("wait 6");
        Assert.IsType<DailyRewardState>(State);
        Restart();
        Player.ServerTimeKnown();
        Play("wait 6");
        Assert.IsType<MainMenuState>(State);
    }

    /// <summary>
    /// Each row puts the last completed daily some days back. At 0 days it is in cooldown and keeps
    /// streak 2, and at 1 day it is available and keeps it. At 3 days it starts over at 0, and at 1
    /// day after a streak of 5 it also starts over.
    /// </summary>
    [Theory]
    [InlineData(0, 2, ChallengeManager.DailyChallengeState.Cooldown, 2)]
    [InlineData(1, 2, ChallengeManager.DailyChallengeState.Available, 2)]
    [InlineData(3, 2, ChallengeManager.DailyChallengeState.Available, 0)]
    [InlineData(1, 5, ChallengeManager.DailyChallengeState.Available, 0)]
    public void TheDailyStreakGoesOnFromYesterdayAndStartsOverAfterAGapOrAFullStreak(int daysSinceLastDaily, int streak, ChallengeManager.DailyChallengeState state, int streakNow)
    {
        Player.PastTutorial();
        Player.ServerTimeKnown();
        StatsManager.SetStat("DailyStreakProgression", streak);
        StatsManager.SetStat("LastDailyCompleteDay", Player.Today - daysSinceLastDaily);
        Play("wait 1");
        Assert.Equal(state, Missions.DailyState);
        Assert.Equal(streakNow, StatsManager.GetStat("DailyStreakProgression"));
    }

    [Fact]
    public void ReachingTheDailyCheckpointInARunCompletesTheDailyAndTheRunsEndPaysIt()
    {
        Player.PastTutorial();
        Player.ServerTimeKnown();
        StatsManager.SetStat("LastDayRewarded", Player.Today);
        Play("wait 6", "tap PlayButton");
        Player.RunUntil<GameRunningState>();
        Challenge daily = Missions.CurrentDaily;
        // lanesAway 3 puts the hero on the far side of the tube from the checkpoint, and ahead -1
        // waits until he has passed it.
        Runs.Meet(c => c.CompareTag("Checkpoint"), -1f, 3); // passed on the far side of the tube from where its map lays it
        Assert.Equal(1, StatsManager.GetStat("DailyCheckpointsReached"));
        Assert.Equal(1, StatsManager.GetStat("DailyStreakProgression"));
        Assert.Equal(Player.Today, StatsManager.GetStat("LastDailyCompleteDay"));
        // With harm back on, the run goes on until the hero dies and the revive offer shows.
        Player.RunUntil<ReviveState>();
        Assert.Equal(Challenge.ChallengeState.Rewarded, daily.state);
        // 100 starting gems, plus those gathered in the run, plus the daily's reward.
        Assert.Equal(100 + StatsManager.GetStat("Soulgems-SESSION") + daily.SignificantReward.value, StatsManager.GetStat("Soulgems"));
    }

    [Fact]
    public void EnoughExperienceRaisesThePlayerLevel()
    {
        Player.PastTutorial();
        Play("wait 6");
        StatsManager.IncStat("ExperiencePoints", 130);
        Assert.Equal(2, StatsManager.GetStat("PlayerLevel"));
        Assert.Equal(2, StatsManager.GetStat("ScoreMultiplier"));
        // 130 points reach level 2 and leave 30, so the first level took 100.
        Assert.Equal(30, StatsManager.GetStat("ExperiencePoints"));
    }

    [Fact]
    public void AMissionRewardThatFillsTheTopLevelGivesGoldChests()
    {
        Player.PastTutorial();
        StatsManager.SetStat("PlayerLevel", PlayerLevelManager.Instance.MaxLevel);
        // Applies the top level set above before the boot reads it.
        PlayerLevelManager.Instance.RefreshCurrentLevel();
        Play("wait 6");
        Challenge mission = FirstOneTaskMission();
        // Leaves exactly the mission's reward short of the requirement.
        StatsManager.SetStat("ExperiencePoints", PlayerLevelManager.Instance.NextLevelExperienceRequirement - mission.SignificantReward.value);
        StatsManager.IncStat(mission.SignificantTask.stat, mission.SignificantTask.TargetValue);
        // Past the top level the experience drops to 0 and is paid as a gold chest.
        Play("tap MissionsButton", "wait 3", "tap ClosePopup", "wait 1");
        Assert.Equal(0, StatsManager.GetStat("ExperiencePoints"));
        Assert.Equal(PlayerLevelManager.Instance.MaxLevel, StatsManager.GetStat("PlayerLevel"));
        Assert.True(UIUtil.IsPanelActive("ChestRewardPanel"));
        Assert.Equal(1, StatsManager.GetStat("GoldChests"));
    }

    [Fact]
    public void ReachingAnAchievementTargetCompletesItAndTheAchievementsListShowsIt()
    {
        Player.PastTutorial();
        Play("wait 6");
        Achievement slayer = Missions.achievements.Single(a => a.id == "A_SLAYER");
        // 100 kills complete A_SLAYER; the list then shows one row per achievement and only this
        // one complete.
        StatsManager.IncStat("AC_EnemiesKilled", 100);
        Assert.True(slayer.IsComplete);
        Play("tap SocialButton", "wait 1", "tap AchievementsButton", "wait 1");
        var rows = Object.FindObjectsOfType<JalvaNiaAchievement>();
        Assert.Equal(Missions.achievements.Length, rows.Length);
        Assert.Single(rows, r => r.isComplete);
    }

    [Fact]
    public void AnAchievementsProgressCountsFromWhereItStarted()
    {
        Player.PastTutorial();
        // Kills counted before the boot do not count toward the achievement, so its bar starts
        // empty.
        StatsManager.SetStat("AC_EnemiesKilled", 40);
        Play("wait 6", "tap SocialButton", "wait 1", "tap AchievementsButton", "wait 1");
        JalvaNiaAchievement slayer = Object.FindObjectsOfType<JalvaNiaAchievement>().Single(r => r.icon.spriteName == "A_SLAYER");
        Assert.Equal(0f, slayer.backgroundProgress.fillAmount);
    }

    [Fact]
    public void AchievementProgressIsReportedToThePlatformAtSignInAndAfterEachRun()
    {
        Player.PastTutorial();
        Play("wait 6");
        StatsManager.IncStat("AC_EnemiesKilled", 40);
        // A new player id for each test run, so the platform's counts start at zero.
        PlayGameServices.SignInForTest("p" + Guid.NewGuid().ToString("N"), "Ann");
        Func<int> steps = () => PlayGameServices.getAllAchievementMetadata().First(a => a.achievementId == "A_SLAYER").completedSteps;
        try
        {
            // The new boot signs in and reports the 40 kills counted so far.
            Restart();
            Play("wait 6");
            Assert.Equal(40, steps());
            for (int run = 1; run <= 2; run++)
            {
                Play("tap PlayButton", "wait 5");
                // Kills up to five mobs, stopping once the kill count reaches one more than before
                // this run.
                for (int i = 0; i < 5 && StatsManager.GetStat("AC_EnemiesKilled") < 40 + run; i++)
                {
                    Runs.Put("Draughool", 4, true);
                    Play("down", "wait 0.7");
                }
                // A mob placed on the hero ends the run, so the death screen and the menu report
                // it.
                Runs.Put("Draughool", 0, true);
                ServicesTests.RunToDeathScreen();
                string log = Log(ServicesTests.BackToMenu);
                Assert.IsType<MainMenuState>(State);
                Assert.Contains("achievement A_SLAYER +1 sent", log);
                Assert.Equal(40 + run, steps());
            }

            // A new install that counted 40 kills before the achievement began takes the platform's 42 on top.
            PlayerLoop.Quit();
            // Wiping PlayerPrefs before Load gives a new install that stays signed in to the same
            // player.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            Load();
            Player.PastTutorial();
            StatsManager.SetStat("AC_EnemiesKilled", 40);
            Play("wait 6");
            // The 40 counted here plus the platform's 42 gives 82.
            Assert.Equal(82, StatsManager.GetStat("AC_EnemiesKilled"));
        }
        finally { PlayGameServices.SignInForTest(null, null); }
    }
}
