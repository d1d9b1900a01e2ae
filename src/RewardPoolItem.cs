/*
 * Weighted entry in a reward pool whose Identifier is the reward id; the reward itself is looked
 * up on first use.
 */
using System.Xml.Serialization;
using System.Xml;
using Beebyte.Obfuscator;

[Skip]
public class RewardPoolItem : IWeightedRepositoryItem
{
    [XmlAttribute]
    public string poolName;
    [XmlAttribute]
    public string rewardId;
    [XmlAttribute]
    public float chance;

    private Reward reward;

    /// <summary>
    /// The enemy name is stored as poolName, and the int chance is widened to float.
    /// </summary>
    public RewardPoolItem(string enemyName, string rewardId, int chance)
    {
        this.poolName = enemyName;
        this.rewardId = rewardId;
        this.chance = chance;
    }

    public RewardPoolItem()
    {

    }

    [XmlIgnore]
    public float Chance
    {
        get { return chance; }
    }

    [XmlIgnore]
    public string Identifier
    {
        get { return rewardId; }
    }

    public Reward RewardItem
    {
        get
        {
            // Caches whatever GetRewardById returns; a null result is looked up again on the next
            // access.
            if (reward == null)
            {
                reward = RewardManager.Instance.GetRewardById(rewardId);
            }
            return reward;
        }
    }
}
