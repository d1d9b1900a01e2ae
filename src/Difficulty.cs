/*
 * Six difficulty values: Easy, Medium and Hard, plus Manual, Traps and FallingRocks.
 */
using Beebyte.Obfuscator;

[Skip]
public enum Difficulty
{
	Easy,
	Medium,
	Hard,
	Manual,
	Traps,
	FallingRocks
}
