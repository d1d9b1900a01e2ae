/*
 * Stops the current animation and cross-fades to the defend clip over fadeLength seconds, which is
 * 0 unless another value is passed.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class DefendCommand : IHeroAnimCommand
	{
		private float fadeLength;

		public DefendCommand(float fadeLength = 0.0f)
		{
			this.fadeLength = fadeLength;
		}

		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Stop();
			gameHero.hero.CrossFade(gameHero.info.defend.name, fadeLength);
		}
	}
}
