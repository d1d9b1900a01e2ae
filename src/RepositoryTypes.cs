using Beebyte.Obfuscator;

[Skip]
public static class RepositoryTypes
{
	[Skip]
	public enum SerializationType : byte
	{
		XML,
		Custom
	}

	[Skip]
	public enum FileType : byte
	{
		Text,
		Bundle
	}
}
