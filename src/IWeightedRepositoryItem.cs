/// <summary>
/// An item with a string identifier and a float chance weight.
/// </summary>
public interface IWeightedRepositoryItem
{
	string Identifier { get; }

	float Chance { get; }
}
