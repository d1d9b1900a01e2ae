/*
 * Serialization and file-type enums; several members are aliases that share another member's
 * value.
 */
using Beebyte.Obfuscator;

[Skip]
public static class RepositoryTypes
{
	[Skip]
	public enum SerializationType : byte
	{
		XML,
		Custom,
		Text,
		Binary,
		Json,
		Xml = XML,
		AllFields = Json
	}

	[Skip]
	public enum FileType : byte
	{
		Text,
		Bundle,
		Json = Text
	}
}
