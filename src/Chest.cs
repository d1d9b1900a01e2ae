/*
 * Describes a chest read from XML and draws random lottery items from a weighted pool loaded from
 * rewardFileName. InitializePool must run before Pool or GetRandomItem, since objectPool is null
 * until then and both use it directly.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Skip]
public class Chest
{
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public string statName;
    [XmlAttribute]
    public string prefabName;
    [XmlAttribute]
    public string rewardFileName;
    [XmlAttribute]
    public string id;

    [NonSerialized]
    private WeightedObjectPool<LotteryItem> objectPool;

    public Chest()
    {

    }

    public Chest(string _name, string _statName, string _prefabName, string _rewardFileName, string _id)
    {
        name = _name;
        statName = _statName;
        prefabName = _prefabName;
        rewardFileName = _rewardFileName;
        id = _id;
    }

    [XmlIgnore]
    public List<IWeightedRepositoryItem> Pool
    {
        get { return objectPool.GetItems().ToList<IWeightedRepositoryItem>(); }
    }

    public void InitializePool()
    {
        objectPool = new WeightedObjectPool<LotteryItem>();
        // Each call builds a new pool, so items drawn from an earlier one are dropped.
        objectPool.LoadItemsFromFile(rewardFileName, AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML);
    }

    public LotteryItem GetRandomItem()
    {
        return objectPool.ExtractRandomObject();
    }
}
