using UnityEngine;
using Beebyte.Obfuscator;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// A challenge that can be picked at random from a weighted pool.
/// </summary>
[Skip]
public class Mission : Challenge, IWeightedRepositoryItem
{
    [XmlAttribute]
    public string pool;
    // the chance used to select this mission from a pool
    // not related to it's other progress
    [XmlAttribute]
    public float chance;

    public Mission()
    {
    }

    [XmlIgnore]
    public float Chance
    {
        get
        {
            return chance;
        }
    }

    [XmlIgnore]
    public string Identifier
    {
        get
        {
            return id;
        }
    }
}
