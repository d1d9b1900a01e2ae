/*
 * Keeps local achievement progress and the platform's achievement progress in step. Awake waits
 * for ChallengeManager to initialize its achievements. RequestToSync then hooks SyncAchievements
 * to two events: the platform finishing its achievement load, and each ended session.
 * SyncAchievements runs SyncAchievement over every achievement ChallengeManager holds. Whichever
 * side has more progress wins: local progress is reported to the platform, and platform progress
 * is written back into the local stat.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class AchievementSync : MonoBehaviour
{
	private bool isAchievementCompleted;

	private void Awake()
	{
		ChallengeManager.OnInitializedAchievements += RequestToSync;
	}

	private void RequestToSync()
	{
		SocialManager.Instance.socialNetwork.OnLoadedAchievements += SyncAchievements;
		GameEndedState.OnEndedSession += SyncAchievements;
	}

	/// <summary>
	/// Does nothing until the platform says its achievements are loaded. A task whose id contains
	/// "-SESSION" only takes completion from the platform; its progress is never reported up or
	/// written back.
	/// </summary>
	private void SyncAchievement(Achievement achievementToSync)
	{
		if (!SocialManager.Instance.socialNetwork.IsAchievementsLoadingFinished())
		{
			return;
		}
		float cachedProgress = achievementToSync.SignificantTask.GetProgress();
		string key = achievementToSync.id;
		// Every platform lookup and report below uses the mapped platform ID, not the local id.
		key = AchievementIDsMap.Instance.GetPlatformSpecificAchievementID(achievementToSync.id);
		float achievementProgress = SocialManager.Instance.socialNetwork.GetAchievementProgress(key);
		if (achievementToSync.SignificantTask.id.Contains("-SESSION") && SocialManager.Instance.socialNetwork.IsAchievementComplete(key))
		{
			achievementToSync.MarkComplete();
		}
		// Local progress is ahead, so it is reported to the platform.
		if (cachedProgress > achievementProgress)
		{
			if (!achievementToSync.SignificantTask.id.Contains("-SESSION"))
			{
				SocialManager.Instance.ReportAchievementProgress(key, achievementToSync.SignificantTask.GetProgress());
			}
		}
		else
		{
			// Equal progress means there is nothing to sync.
			if (!(cachedProgress < achievementProgress))
			{
				return;
			}
			if (SocialManager.Instance.socialNetwork.IsAchievementComplete(key))
			{
				achievementToSync.MarkComplete();
			}
			// Platform progress is a percentage of the target past the task's baseline. For example,
			// 40% of a target of 250 from a baseline of 0 sets the stat to 100.
			if (!achievementToSync.SignificantTask.id.Contains("-SESSION"))
			{
				StatsManager.SetStat(achievementToSync.SignificantTask.stat, achievementToSync.SignificantTask.GetActualTargetValue() - achievementToSync.SignificantTask.TargetValue + (int)(achievementProgress / 100f * achievementToSync.SignificantTask.TargetValue), false);
			}
		}
	}

	private void SyncAchievements()
	{
		Achievement[] achievements = ChallengeManager.Instance.achievements;
		foreach (Achievement achievementToSync in achievements)
		{
			SyncAchievement(achievementToSync);
		}
	}

	private void OnDestroy()
	{
		SocialManager.Instance.socialNetwork.OnLoadedAchievements -= SyncAchievements;
		GameEndedState.OnEndedSession -= SyncAchievements;
		ChallengeManager.OnInitializedAchievements -= RequestToSync;
	}
}
