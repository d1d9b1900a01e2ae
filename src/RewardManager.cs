/*
 * Loads reward definitions and reward pool entries from XML, then groups the pool entries by
 * poolName into weighted pools for random extraction. Drop modifiers are a dictionary of floats
 * per identifier, where 0 marks a disabled entry. In Start, tokens of heroes that are unlocked and
 * not bought with Soulgems get a zero modifier on every lottery item that rewards them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class RewardManager : MonoBehaviour
{
    private const string DEFAULT_REWARD_ID = "R_REWARD1";
    public static RewardManager Instance { get { return instance; } }
	private static RewardManager instance;
	
	public List<Reward> DailyRewards {get;set;}
	public Repository<Reward> rewardRepository;
	public Dictionary<string, WeightedObjectPool<RewardPoolItem>> killRewardPools;
    public TokenInfo[] tokenInfos;
	public int RewardMultiplier {get;set;}
    [HideInInspector]
    public static Reward DEFAULT_REWARD;
	
	private Dictionary<string, float> dropModifiers;
	/// <summary>
	/// It is created lazily, so callers never get null even before any modifier is added.
	/// </summary>
	public Dictionary<string, float> DropModifiers {
		get { 
			if(dropModifiers == null) {
				dropModifiers = new Dictionary<string, float>();
			}
			return dropModifiers; 
		}
		private set {
			dropModifiers = value;
		}
	}

	public GameObject GetTokenForHero(string heroID)
	{
		// This is a linear search over tokenInfos, which RemoveUnlockedCharactersTokens refills
		// from child components; it returns null when no hero matches.
		for(int i = 0; i < tokenInfos.Length; i++)
		{
			if (tokenInfos[i].HeroID.Equals (heroID))
			{
				return tokenInfos[i].obj;
			}
		}
		Debug.Log ("Couldn't find token object for " + heroID);
		return null;
	}

	void Awake()
	{
		instance = this;
		RewardMultiplier = 1;

		rewardRepository = new Repository<Reward>();		
		rewardRepository.LoadItemsFromFile("rewards", AssetBundleManager.Instance.fileType,RepositoryTypes.SerializationType.XML);
		Repository<RewardPoolItem> rewardPoolRepository = new Repository<RewardPoolItem>();
		rewardPoolRepository.LoadItemsFromFile("rewardPools", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML);
				
		Dictionary<string,List<RewardPoolItem>> poolDict = new Dictionary<string, List<RewardPoolItem>>();
		RewardPoolItem[] itemPools = rewardPoolRepository.GetItems();
		// The entries are grouped by poolName: A in "x", B in "y" and C in "x" give x:[A,C] and
		// y:[B].
		for(int i = 0; i < itemPools.Length; i++)
		{
			if(poolDict.ContainsKey(itemPools[i].poolName)) {
				poolDict[itemPools[i].poolName].Add(itemPools[i]);
			}
			else {
				poolDict.Add(itemPools[i].poolName, new List<RewardPoolItem>{itemPools[i]});
			}
		}
		
		killRewardPools = new Dictionary<string, WeightedObjectPool<RewardPoolItem>>();
		foreach(string pool in poolDict.Keys) {
			killRewardPools.Add(pool, new WeightedObjectPool<RewardPoolItem>( poolDict[pool].ToArray()));
		}

        DEFAULT_REWARD = GetRewardById(DEFAULT_REWARD_ID);

	}

    void Start() {
        RemoveUnlockedCharactersTokens();
    }
    public void RemoveUnlockedCharactersTokens() {
        // Without includeInactive, GetComponentsInChildren returns only components on active
        // objects.
        tokenInfos = GetComponentsInChildren<TokenInfo>();

        List<UnlockableObjectInfo> infos = new List<UnlockableObjectInfo>(HeroManager.Instance.Infos);

        for (int i = 0; i < infos.Count; i++)
        {
            // The cast throws InvalidCastException if any info is not a HeroInfo; each hero's
            // index is set to its list position.
            HeroInfo h = (HeroInfo)infos[i];
            h.index = i;
            // Heroes that are still locked, or that were bought with Soulgems, keep their tokens
            // in the pools.
            if(! h.IsLocked && ! h.shopItem.spentStat.Equals("Soulgems"))
                RemoveTokenFromPools(h.TokenName);
        }
    }
	
	public void AddDropModifier(string identifier, float value)
	{
		if(DropModifiers.ContainsKey(identifier)) {
			// Adding 0 forces an existing entry to 0, and adding 0 to a missing key stores 0.
			// Otherwise values accumulate: 0.5 plus 0.25 gives 0.75. A disabled 0 plus 0.3 becomes
			// 0.3.
			if(value == 0) {
				DropModifiers[identifier] = 0; // Disable
			}
			else {
				DropModifiers[identifier] += value;
			}
		}
		else {
			DropModifiers.Add(identifier, value);
		}
		
	}

	public void RemoveDropModifier(string identifier, float value)
	{
		if(DropModifiers.ContainsKey(identifier)) { 
			// The stored value is reduced only if it stays positive; otherwise the entry is
			// dropped. 0.75 minus 0.25 leaves 0.5, but 0.5 minus 0.5 removes it, as does any
			// removal from a disabled 0.
			if(DropModifiers[identifier] > value && DropModifiers[identifier] != 0) {
				DropModifiers[identifier] -= value;
			}
			else {
				DropModifiers.Remove(identifier);
			}
		}
	}

	public void ResetAllModifiers()
	{
		DropModifiers = new Dictionary<string, float>();
	}
	
	
    public void RemoveTokenFromPools(string tokenName)
    {		
		List<LotteryItem> items = LotteryManager.Instance.GetLotteryItemsWithReward(tokenName);
		// Every lottery item that gives this token gets modifier 0.
		items.ForEach( x => AddDropModifier(x.Identifier, 0));
    }
	
	public Reward GetRewardById(string id)
	{
		Reward[] rewards = rewardRepository.GetItems();
		for(int i = 0; i < rewards.Length; i++)
		{
			if(rewards[i].id == id)
			{
				return rewards[i];
			}
		}
		return null;
	}
	
	public Reward GetRewardFromPool(string poolName)
	{
		if(!killRewardPools.ContainsKey(poolName)) {
			return null;
		}
		// An unknown pool gives null; otherwise the result is the RewardItem of the extracted pool
		// entry.
		return killRewardPools[poolName].ExtractRandomObject().RewardItem;
	}
	
	public GameObject GetRewardModel(Reward reward)
	{
		// If no child has the prefab name, FindChild returns null and .gameObject throws
		// NullReferenceException.
		return transform.FindChild(reward.prefabName).gameObject;
	}

}
