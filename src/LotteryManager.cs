/*
 * Singleton that loads chest definitions and hands out chests the player owns, with the count of
 * each chest held in a stat named by that chest. Awake loads the repository and initializes each
 * chest's pool; GetChest spends one unit from the first owned chest in repository order, and
 * GetRewardFromChest draws a random item and grants it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static RepositoryTypes;

public class LotteryManager : MonoBehaviour
{
	private static LotteryManager instance;
	private Repository<Chest> chests;

	public static LotteryManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		LoadFromFile ();
	}

	public void LoadFromFile()
	{
		chests = new Repository<Chest>();
		chests.LoadItemsFromFile("chests", AssetBundleManager.Instance.fileType, SerializationType.Json);

		Chest[] chestList = chests.GetItems();
		for(int i = 0; i < chestList.Length; i++)
		{
			chestList[i].InitializePool();
		}
	}

	public bool HasChests()
	{
		Chest[] chestList = chests.GetItems();
		for(int i = 0; i < chestList.Length; i++)
		{
			// True if any chest stat is above zero.
			if(StatsManager.GetStat(chestList[i].statName) > 0)
				return true;
		}

		return false;
	}

	public Chest GetChest()
	{
		Chest[] chestList = chests.GetItems();
		for(int i = 0; i < chestList.Length; i++)
		{
			if(StatsManager.GetStat(chestList[i].statName) > 0)
			{
				// Spends one chest; the false argument is passed through to StatsManager.
				StatsManager.IncStat(chestList[i].statName, -1, false);
				return chestList[i];
			}
		}

		return null;
	}

	//	tester method
	public void EmptyChestRepo()
	{
		Chest[] chestList = chests.GetItems();
		for(int i = 0; i < chestList.Length; i++)
		{
			if(StatsManager.GetStat(chestList[i].statName) > 0)
			{
				StatsManager.SetStat(chestList[i].statName, 0, false);
			}
		}
	}

	public Chest GetChest(string name)
	{
		// First throws if no chest has that name.
		return chests.GetItems().First(c => c.name == name);
	}

	public LotteryItem GetRewardFromChest(Chest ch)
	{
		LotteryItem li = ch.GetRandomItem();
		li.GiveReward();

		return li;
	}

	public List<IWeightedRepositoryItem> GetChestPool(string chestID)
	{
		Chest[] chestList = chests.GetItems();
		for(int i = 0; i < chestList.Length; i++)
		{
			if(chestList[i].id == chestID)
			{
				return chestList[i].Pool;
			}
		}

		// An unknown id yields an empty list.
		return new List<IWeightedRepositoryItem>();
	}

	//	editor use only
	public List<LotteryItem> GetLotteryItemsWithReward(string rewardStat)
	{
		List<IWeightedRepositoryItem> allItems = new List<IWeightedRepositoryItem>();
		for(int i = 0; i < chests.GetItems().Length; i++)
		{
			allItems.AddRange(chests.GetItem(i).Pool);
		}

		// Cast throws if a pool holds anything other than LotteryItem.
		return allItems.Cast<LotteryItem>().ToList().FindAll(x => x.RewardItem.affectedStat == rewardStat);
	}
}
