/*
 * Horizontal direction with signed values: Left is +1 and Right is -1.
 */
using Beebyte.Obfuscator;

[Skip]
public enum Direction
{
	Left = 1,
	Right = -1
}
