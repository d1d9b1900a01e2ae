/*
 * Drives one chest in the daily reward display. On enable it hides the label and records the
 * reward spawner's starting height. ShowReward swaps the closed model for the open one and spawns
 * the model of the reward at this chest's index in RewardManager's daily list. On disable it
 * restores the closed look, removes the spawned model and puts the spawner back at that height.
 * Only front chests grant their reward and move its model to the Water layer; back chests only
 * display it.
 */
using UnityEngine;
using System.Collections;
using Beebyte.Obfuscator;

public class DailyChestInfo : MonoBehaviour
{
    public ParticleSystem puffParticles;
	public int chestIndex;

	public ChestType typeOfChest;
	public GameObject staticHolder;
	public GameObject openHolder;
	public Transform rewardSpawnerTrans;
	public GameObject rewardSpawner;
	public GameObject textObj;
	public TextMesh text;
	public float waitBeforeReveal = 3;
	public float finalRewardScale = 4;
	
	public Reward myReward;

	private float initialRewardY;

	void OnEnable()
	{
		textObj.transform.localScale = Vector3.zero;

		initialRewardY = rewardSpawner.transform.localPosition.y;
	}

	void OnDisable()
	{
		rewardSpawner.gameObject.SetActive(false);
		text.gameObject.SetActive(false);
				
		openHolder.SetActive(false);
		staticHolder.SetActive(true);
		
		if(rewardSpawnerTrans.childCount > 0)
		{
			// Only child 0 is removed, and each ShowReward call adds one child here.
			// DestroyImmediate removes it at once rather than at the end of the frame.
			DestroyImmediate(rewardSpawnerTrans.GetChild(0).gameObject);
		}

		rewardSpawnerTrans.localPosition = new Vector3(rewardSpawnerTrans.localPosition.x, initialRewardY, rewardSpawnerTrans.localPosition.z);
	}

	public void ShowReward()
	{
		openHolder.SetActive(true);
		staticHolder.SetActive(false);
		
		myReward = RewardManager.Instance.DailyRewards[chestIndex];
		
		GameObject reward = Instantiate(RewardManager.Instance.GetRewardModel(myReward), rewardSpawnerTrans.position, Quaternion.identity);
		
		reward.transform.parent = rewardSpawnerTrans;
        reward.transform.localScale = Vector3.one * finalRewardScale;

        rewardSpawner.SetActive(true);
        textObj.SetActive(true);
		
		if(typeOfChest == ChestType.front)
		{
			myReward.Give(true);
            SetLayer(reward.transform, LayerMask.NameToLayer("Water"));
		}
		
		// The label is the reward amount above the localized text for the first comma-separated
		// entry of affectedStat. For example, an affectedStat of "Coins,Gems" looks up "Coins".
		string localizedText = myReward.value.ToString() + "\n" + Localization.Get(myReward.affectedStat.Split(',')[0]);
		
		text.text = localizedText;
	}
	
    public enum ChestType
    {
        back ,
        front,
    }

    /// <summary>
    /// Walks the whole hierarchy with an explicit stack instead of recursion, so root and every
    /// descendant receive the layer.
    /// </summary>
    public static void SetLayer(Transform root, int layer)
    {
		System.Collections.Generic.Stack<Transform> parents = new System.Collections.Generic.Stack<Transform>(); 
		parents.Push(root);
		while(parents.Count > 0)
		{
			Transform p = parents.Pop();
			p.gameObject.layer = layer;
			foreach (Transform child in p)
				parents.Push(child);
		}
    }
}
