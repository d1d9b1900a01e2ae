/*
 * Groups challenges into a mission with its own rewards. Load resolves the comma-separated reward
 * and challenge ids, then loads each challenge's tasks. Evaluate moves Active to Complete once
 * every challenge reports complete, and Activate starts the unfinished ones. This class does not
 * store state anywhere.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Serializable, Skip]
public class OldMission
{
	[Skip]
	public enum MissionState
	{
		Active = 0, Complete, Rewarded
	}

    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string title;
    [XmlAttribute]
    public string challenges;
    [XmlAttribute]
    public string rewards;
	
	[XmlIgnore]
	public List<Challenge> challengeList;
	[XmlIgnore]
	public List<Reward> rewardList;

	public MissionState state;

    public OldMission()
	{
        rewardList = new List<Reward>();
        challengeList = new List<Challenge>();
		state = MissionState.Active;
    }

	/// <summary>
	/// With no challenges, the first evaluation marks the mission complete.
	/// </summary>
	public void Evaluate()
	{
		if (state == MissionState.Active)
		{
			bool allComplete = true;
			for (int i = 0; i < challengeList.Count; i++) 
			{
				if (!challengeList[i].IsComplete)
				{
					allComplete = false;
				}
			}
			if (allComplete)
			{
				state = MissionState.Complete;
			}
		}
	}

	public void Activate()
	{
		for (int i = 0; i < challengeList.Count; i++) 
		{
			if (!challengeList[i].IsComplete)
			{
				// Uses the default clearProgress of false, so stored task baselines are kept.
				challengeList[i].Activate ();
			}
		}
	}
	
	public void Load(Task[] taskArray, Challenge[] challengeArray)
	{
		// Both id strings must be set, since Split is called on them directly.
		string[] rewardIds = rewards.Split (',');
		string[] challengeIds = challenges.Split (',');

		for (int i = 0; i < rewardIds.Length; i++)
		{
            rewardList.Add(RewardManager.Instance.GetRewardById(rewardIds[i]));
		}

		for (int i = 0; i < challengeIds.Length; i++) 
		{
			for (int j = 0; j < challengeArray.Length; j++) 
			{
				// Only the first challenge with a matching id is taken; an id listed twice adds
				// that challenge twice.
				if (challengeArray[j].id == challengeIds[i])
				{
					challengeList.Add (challengeArray[j]);
					break;
				}
			}
		}

		for (int i = 0; i < challengeList.Count; i++) 
		{
			// Challenge.Load appends tasks, so a challenge loaded twice holds its tasks twice.
			challengeList[i].Load (taskArray);
		}
	}

	public void Add(Challenge newChallenge)
	{
		challengeList.Add (newChallenge);
	}

	/// <summary>
	/// Grants each reward with session effect; state does not change here.
	/// </summary>
	public void GiveReward()
	{
		for (int i = 0; i < rewardList.Count; i++) 
		{
            rewardList[i].Give();
        }
	}
}
