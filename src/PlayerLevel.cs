/*
 * Holds one player level row from XML: level number, pool name and experience requirement.
 */
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Skip]
public class PlayerLevel
{
    [XmlAttribute]
    public int lvl;
    [XmlAttribute]
    public string pool;
    [XmlAttribute]
    public int expRequirement;

    public PlayerLevel()
    {
    }
}
