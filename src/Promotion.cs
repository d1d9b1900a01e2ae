/*
 * Describes a promotion read from XML with a start and end date. IsActive checks that window
 * against server time only when requiresInternet is set; otherwise it reports active whatever the
 * dates.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Skip]
public class Promotion
{
    [XmlAttribute]
    public string promoID;
    [XmlAttribute]
    public DateTime startDate;
    [XmlAttribute]
    public DateTime endDate;
    [XmlAttribute]
    public string description;
    [XmlAttribute]
    public bool requiresInternet;
    [XmlAttribute]
    public string imageUrl = string.Empty;
    [XmlAttribute]
    public int noDisplays = 3;

    public Promotion()
    {

    }

    public Promotion(string promoID, DateTime startDate, DateTime endDate, string description, string imageUrl)
    {
        this.promoID = promoID;
        this.startDate = startDate;
        this.endDate = endDate;
        this.description = description;
        this.imageUrl = imageUrl;
    }

    public bool IsActive
    {
        get
        {
            if (requiresInternet)
            {
                // Both ends are inclusive: server time equal to startDate or endDate counts as
                // active.
                return TimeManager.Instance.ServerTime >= startDate && TimeManager.Instance.ServerTime <= endDate;
            }
            else
            {
                return true;
            }
        }
    }
}
