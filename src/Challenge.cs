/*
 * Tracks one challenge made of tasks and rewards, and keeps its progress state under its id in
 * ObscuredPrefs. Load resolves the comma-separated task and reward ids and restores the state.
 * Activate sets a baseline for each task, and Evaluate is called with a stat name. Evaluate may
 * restart the tasks when that stat interrupts the challenge, or settle completion when every task
 * is done: daily and "A_" challenges become Complete at once, while others wait in AwaitingReward
 * until GiveReward.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable, Skip]
public class Challenge
{
    /// <summary>
    /// Only three codes are written under the id: -1 from Reset, 0 from Activate and 1 from
    /// MarkComplete; Load maps 1 to Complete, 0 to Active and anything else to Inactive, so
    /// AwaitingReward and Rewarded live only in memory.
    /// </summary>
    [Skip]
    public enum ChallengeState
    {
        Inactive,
        Active,
        Complete,
        AwaitingReward,
        Rewarded
    }

    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string description;
    /// <summary>
    /// Comma-separated task ids that Load resolves; their order sets the order of tasks.
    /// </summary>
    [XmlAttribute]
    public string associatedTasks;
    [XmlAttribute]
    public string rewards;
    /// <summary>
    /// Stat name that, reported to Evaluate while its task is not complete, restarts all tasks from
    /// fresh baselines.
    /// </summary>
    [XmlAttribute]
    public string interruptedBy;

    [XmlIgnore]
    public List<Task> tasks;
    [XmlIgnore]
    public List<Reward> rewardList;

    [XmlElement]
    public string triggeringTask;

    [XmlIgnore]
    public ChallengeState state;

    public Challenge()
    {
        rewardList = new List<Reward>();
        tasks = new List<Task>();
        state = ChallengeState.Inactive;
    }

    public virtual bool IsComplete
    {
        get { return state == ChallengeState.Complete; }
    }

    public virtual bool IsCompleteNotRewarded
    {
        get { return state == ChallengeState.AwaitingReward; }
    }

    /// <summary>
    /// Index 0 of tasks, so this throws when Load found no matching task.
    /// </summary>
    public Task SignificantTask
    {
        get { return tasks[0]; }
    }

    public Reward SignificantReward
    {
        get { return rewardList[0]; }
    }

    /// <summary>
    /// Writing -1 makes a later Load restore Inactive; each task drops its stored baseline and
    /// takes the current stat as a new one.
    /// </summary>
    public void Reset()
    {
        state = ChallengeState.Inactive;
        ObscuredPrefs.SetInt(id, -1);
        for (int i = 0; i < tasks.Count; i++)
        {
            tasks[i].Reset();
        }
    }

    /// <summary>
    /// Adds each task's raw targetValue field to its stat without touching state; completion is
    /// noticed when Evaluate or CheckCompletion runs next. With baseline 40, targetValue 10 and
    /// stat 40, the stat becomes 50 and meets an EQUAL_OR_GREATER target of 50.
    /// </summary>
    public void ForceComplete()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            StatsManager.IncStat(tasks[i].stat, tasks[i].targetValue, false);
        }
    }

    /// <summary>
    /// Writes code 0 so Load restores Active. With clearProgress each task is re-baselined at the
    /// current stat; otherwise a baseline already stored under the task id is kept. The check at
    /// the end can turn the challenge straight into Complete.
    /// </summary>
    public virtual void Activate(bool clearProgress = false)
    {
        state = ChallengeState.Active;
        ObscuredPrefs.SetInt(id, 0);
        if (clearProgress)
        {
            //Reset all tasks
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].Reset();
            }
        }
        else
        {
            //Either activate or load progress
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].Activate();
            }
        }
        
        //Check if, by chance, tasks are complete when loaded
        CheckCompletion();
    }

    ///<summary>
    ///Evaluates based on actual progress. Returns whether or not the challenge was interrupted or partially completed
    ///</summary>
    public virtual bool Evaluate(string stat)
    {
        // Only the first task that tracks the stat is used; -1 means this challenge ignores the
        // stat and Evaluate returns false.
        int taskIndex = -1;
        //Get the corresponding task index
        for (int i = 0; i < tasks.Count && taskIndex == -1; i++)
        {
            if (tasks[i].stat == stat)
            {
                taskIndex = i;
            }
        }

        if (taskIndex != -1)
        {
            if (stat == interruptedBy && !tasks[taskIndex].IsComplete)
            {
                Activate(true);
                return true;
            }
            else if (tasks[taskIndex].IsComplete)
            {
                bool allTasksComplete = true;
                for (int i = 0; i < tasks.Count; i++)
                {
                    if (!tasks[i].IsComplete)
                    {
                        allTasksComplete = false;
                    }
                }
                // The IsComplete and IsCompleteNotRewarded guards stop the message box from being
                // queued again on later evaluations.
                if (allTasksComplete && !IsComplete && !IsCompleteNotRewarded)
                {
                    // The id prefix picks the outcome. "C_DCHALLENGE" ids get the daily box and
                    // "A_" ids the achievement box, and both are marked Complete; any other id
                    // gets the mission box and waits in AwaitingReward for GiveReward.
                    if (id.StartsWith("C_DCHALLENGE")) // Only show messagebox if the task is a daily challenge
                    {
                        ShowCompleteDailyMessageBox();
                        MarkComplete();
                    }
                    else if (id.StartsWith("A_"))
                    {
                        ShowCompleteChallengeMessageBox(DropdownMessageBox.DropdownType.achievement);
                        MarkComplete();
                    }
                    else
                    {
                        state = ChallengeState.AwaitingReward;
                        ShowCompleteChallengeMessageBox(DropdownMessageBox.DropdownType.mission);
                    }
                }
                // True whenever the matched task is complete, even when nothing changed on this
                // call.
                return true;
            }
        }
        return false;
    }

    public void ShowCompleteChallengeMessageBox(DropdownMessageBox.DropdownType typeOfChallenge)
    {
        // The description is a localization key whose text gets SignificantTask.TargetValue in
        // place of {0}.
        DropdownMessageBox.instance.AddToQueue(string.Format(Localization.Get(description), SignificantTask.TargetValue), typeOfChallenge, this.id);
    }

    public void ShowCompleteDailyMessageBox()
    {
        ChallengeManager.Instance.dailyCompleteNotShown = true;
        DropdownMessageBox.instance.AddToQueue(Localization.Get("S_DAILY_COMPLETED"), DropdownMessageBox.DropdownType.daily, string.Empty);
    }

    /// <summary>
    /// Returns true and sets AwaitingReward only when every task is complete and the state is
    /// neither Complete nor Rewarded. Repeated calls while AwaitingReward keep returning true, and
    /// with no tasks the all-complete test passes.
    /// </summary>
    public bool CheckIfAwaitingReward()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            if (!tasks[i].IsComplete)
            {
                return false;
            }
        }
        if (state == ChallengeState.Complete || state == ChallengeState.Rewarded)
        {
            return false;
        }
        state = ChallengeState.AwaitingReward;
        return true;
    }

    /// <summary>
    /// With no tasks this marks the challenge complete at once; it also overwrites AwaitingReward
    /// or Rewarded with Complete.
    /// </summary>
    public bool CheckCompletion()
    {
        for (int i = 0; i < tasks.Count; i++)
        {
            if (!tasks[i].IsComplete)
            {
                return false;
            }
        }
        MarkComplete();
        return true;
    }

    public override string ToString()
    {
        // Uses the raw description key, not its localized text.
        return string.Format("{0}\n{1}", description, ProgressString);
    }

    public string ProgressString
    {
        get { return SignificantTask.ProgressString; }
    }

    public void Load(Task[] taskArray)
    {
        // Each listed id adds every task in taskArray with that id, so duplicates in either place
        // add the task more than once.
        string[] taskIds = associatedTasks.Split(',');

        for (int i = 0; i < taskIds.Length; i++)
        {
            for (int j = 0; j < taskArray.Length; j++)
            {
                if (taskArray[j].id == taskIds[i])
                {
                    tasks.Add(taskArray[j]);
                }
            }
        }

        // Rewards are optional; whatever GetRewardById returns for each id is appended.
        if (rewards != null)
        {
            string[] rewardIds = rewards.Split(',');
            for (int i = 0; i < rewardIds.Length; i++)
            {
                rewardList.Add(RewardManager.Instance.GetRewardById(rewardIds[i]));
            }
        }
        
        // A missing key reads as -1 and leaves the challenge Inactive.
        int stateNumber = ObscuredPrefs.GetInt(id, -1);

        state = ChallengeState.Inactive;

        switch (stateNumber)
        {
            case 1:
                state = ChallengeState.Complete;
                break;
            // Reactivating restores each task's stored baseline, so progress made before the
            // reload still counts.
            case 0:
                state = ChallengeState.Active;
                for (int i = 0; i < tasks.Count; i++)
                {
                    tasks[i].Activate();
                }
                break;
        }
    }

    /// <summary>
    /// Rewarded is set only in memory; the stored code stays as it was.
    /// </summary>
    public void GiveReward()
    {
        for (int i = 0; i < rewardList.Count; i++)
        {
            rewardList[i].Give(false); // Note: We set affectSession to false because we want to change stats immediately after completing the challenge
        }
        state = ChallengeState.Rewarded;
    }

    public void MarkComplete()
    {
        ObscuredPrefs.SetInt(id, 1);
        state = ChallengeState.Complete;
    }
}
