using UnityEngine;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

/// <summary>
/// Definition of a stat as read from XML.
/// </summary>
[SkipAttribute]
public class Stat {
	
	[XmlAttribute]
	public string name; // Name of the stat
	
	[XmlAttribute]
	public bool isPersistent; // Does this stat persist

	[XmlAttribute]
	public int defaultStat; // Default stat

	[XmlAttribute]
	public int altDefault; // Default stat for playing with other time setting

	public override string ToString ()
	{
		return string.Format ("{0}:{1}", name, defaultStat);
	}
}
