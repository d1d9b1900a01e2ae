/*
 * Serializable description of a tracked stat whose fields are read and written as XML attributes;
 * trackingType is either RunSession or AppSession.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
[Beebyte.Obfuscator.Skip]
public class TrackedStat
{
	[Beebyte.Obfuscator.Skip]
	public enum TrackingType
	{
		RunSession,
		AppSession
	}

	[XmlAttribute]
	public TrackingType trackingType;

	[XmlAttribute]
	public string statName;

	[XmlAttribute]
	public string eventName;
}
