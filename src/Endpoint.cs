/*
 * Maps an endpoint id to an address, both read as XML attributes.
 */
using System.Xml.Serialization;
using Beebyte.Obfuscator;

[Skip]
public class Endpoint
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string address;
}
