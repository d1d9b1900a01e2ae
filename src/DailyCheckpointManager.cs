/*
 * Compares run distance with the daily distance target, flags when the daily checkpoint should be
 * added, and records when it is reached. FixedUpdate sets the next-chunk flag once fewer than
 * anticipationDistance units remain. A call to SetCheckpointPlaced(true) clears that flag and
 * stops further distance updates. ReachCheckpoint writes the completion stats and plays a cheer.
 * Reset and ResetCheckpointReachedThisSession clear the state for a new attempt.
 */
using UnityEngine;

public class DailyCheckpointManager : MonoBehaviour
{
	public int anticipationDistance = 150;
	
	private static DailyCheckpointManager instance;
	private ChallengeManager challManager;
	private InstanceManager instManager;
	private ForwardMovement forwardMovement;
	private DropdownDailyFill dropDailyFill;
	
	
	private bool checkpointPlaced;
	private bool addCheckpointNextChunk;
	private bool dailyCheckpointReached;
	private int distanceLeft;
	private bool dailyCheckpointReachedThisSession;
	
	public static DailyCheckpointManager Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		challManager = ChallengeManager.Instance;
		instManager = InstanceManager.Instance;
		forwardMovement = ForwardMovement.Instance;
		dropDailyFill = DropdownDailyFill.instance;
	}

	public bool AddCheckpointNextChunk(){
		return addCheckpointNextChunk;
	}
	
	private void FixedUpdate()
	{
		// Runs only while the daily challenge is Available, no chunk override is active and no
		// checkpoint is placed. After placement distanceLeft stops updating.
		if(challManager.DailyState == ChallengeManager.DailyChallengeState.Available && !instManager.overrideChunk && !checkpointPlaced)
		{
			// Example: a target of 1000 and a distance of 870.6, truncated to 870, leave 130. That
			// is below the default 150, so the flag is set.
			distanceLeft = StatsManager.GetStat("DailyDistanceTarget") - (int) forwardMovement.GetDistance();
			
			if(distanceLeft < anticipationDistance)
			{
				addCheckpointNextChunk = true;

				if (DropdownDailyFill.instance != null)
				{
					dropDailyFill.checkpointInstanced = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Any call, with true or false, also clears the next-chunk request, so placing a checkpoint
	/// consumes the request.
	/// </summary>
	public void SetCheckpointPlaced(bool placed){
		checkpointPlaced = placed;
		addCheckpointNextChunk = false;
	}
	
	public bool GetCheckpointPlaced()
	{
		return checkpointPlaced;
	}

	public void Reset()
	{
		SetCheckpointPlaced(false);
		dailyCheckpointReached = false;
		distanceLeft = 0;
	}
	
	/// <summary>
	/// Sets both the per-attempt flag and the per-session flag. In this class, only Reset clears
	/// the first and only ResetCheckpointReachedThisSession clears the second.
	/// </summary>
	public void ReachCheckpoint()
	{
		dailyCheckpointReachedThisSession = true;
		dailyCheckpointReached = true;
		StatsManager.SetStat("DailyMissionDone", 1, false);
		StatsManager.IncStat("DailyCheckpointsReached", 1, false);
		StatsManager.IncStat("AC_DailyCheckpointsReached", 1, false);
		AudioManager.instance.PlayCheer();
	}

	public bool IsCheckpointReached()
	{
		return dailyCheckpointReached;
	}
	
	public bool IsCheckpointReachedThisSession()
	{
		return dailyCheckpointReachedThisSession;
	}
	
	public int GetDistanceLeft()
	{
		return distanceLeft;
	}

	/// <summary>
	/// Also clears checkpointPlaced so distance tracking can resume, but leaves
	/// addCheckpointNextChunk and dailyCheckpointReached unchanged.
	/// </summary>
	public void ResetCheckpointReachedThisSession()
	{
		dailyCheckpointReachedThisSession = false;

		checkpointPlaced = false;
	}
}
