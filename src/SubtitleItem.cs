using Beebyte.Obfuscator;
using System.Xml.Serialization;
using UnityEngine;

[Skip()]
public class SubtitleItem
{ 
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string key;

	[System.Xml.Serialization.XmlAttributeAttribute()]
	public float startTime, endTime;
}
