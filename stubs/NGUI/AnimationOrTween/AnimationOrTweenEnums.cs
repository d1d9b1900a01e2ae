// The UI widget kit's (NGUI) own file, as it came in the game's tree (src/AnimationOrTween).
using Beebyte.Obfuscator;

namespace AnimationOrTween
{
	[Skip]
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}

	[Skip]
	public enum DisableCondition
	{
		/// <summary>
		/// These values mirror Direction: -1 reverse, 0 neither, 1 forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable,
		DisableAfterForward
	}

	[Skip]
	public enum Direction
	{
		Reverse = -1,
		Toggle,
		Forward
	}
}
