using System;
using System.Xml.Serialization;
using System.Xml;
using Beebyte.Obfuscator;

/// <summary>
/// A weighted lottery entry. A nonzero randomness varies its reward value, rolled once per opening.
/// </summary>
[Skip]
public class LotteryItem : IWeightedRepositoryItem
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string rewardId;
    [XmlAttribute]
    public float chance;
    [XmlAttribute]
    public int randomness;

    [XmlIgnore]
    private Reward reward;

    public LotteryItem()
    {

    }

    public LotteryItem(string id, string _rewardId, float _weight)
    {
        this.id = id;
        this.rewardId = _rewardId;
        this.chance = _weight;
        this.reward = RewardManager.Instance.GetRewardById(rewardId);
    }

    [XmlIgnore]
    public float Chance
    {
        get { return chance; }
    }

    [XmlIgnore]
    public string Identifier
    {
        get { return this.id; }
    }

    public Reward RewardItem
    {
        get
        {
            // One roll per opening: the copy is kept until GiveReward clears it, so the chest screen
            // shows the Amount that is given.
            if (reward == null)
            {
                reward = new Reward(RewardManager.Instance.GetRewardById(rewardId));
                if (randomness != 0)
                {
                    // The int overload of Random.Range excludes the maximum, so randomness 5 gives
                    // an offset from -5 to 4.
                    reward.value += UnityEngine.Random.Range(-randomness, randomness);
                }
            }
            return reward;
        }
    }

    public string PrefabName
    {
        get { return RewardItem.prefabName; }
    }

    public string Name
    {
        get { return RewardItem.affectedStat; }
    }

    public int Amount
    {
        get { return RewardItem.value; }
    }

    public void GiveReward()
    {
        // Clearing reward forces a fresh copy, so the shared template from RewardManager is never
        // mutated or reused.
        reward = null;
        RewardItem.Give();
    }

    public LotteryItem Copy()
    {
        return new LotteryItem(id, rewardId, chance){ reward = reward};
    }
}
