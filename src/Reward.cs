/*
 * Describes a reward that adds its value to one or more stats named in the comma-separated
 * affectedStat; the copy constructor copies every field.
 */
using Beebyte.Obfuscator;
using System;
using System.Xml.Serialization;

[Serializable, Skip]
public class Reward
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public int value;
    [XmlAttribute]
    public string affectedStat;
    [XmlAttribute]
    public string title;
    [XmlAttribute]
    public string iconId;
    [XmlAttribute]
    public string prefabName;

	public Reward(){}

	public Reward(Reward r)
	{
		id = r.id;
		value = r.value;
		affectedStat = r.affectedStat;
		title = r.title;
        iconId = r.iconId;
		prefabName = r.prefabName;
	}

	public void Give(bool affectSession = true)
	{
		// With affectedStat "coins,gems" and value 5, each of the two stats gains 5; affectSession
		// is passed straight to StatsManager.
		string[] affectedStats = affectedStat.Split(',');
		foreach(string stat in affectedStats)
		{
			StatsManager.IncStat(stat, value, affectSession);
		}
	}
}
