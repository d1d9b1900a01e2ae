/*
 * Cross-fades the hero into the run clip using the default fade length.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class RunCommand : IHeroAnimCommand
	{
		private float fadeLength;
		
		public RunCommand(float fadeLength = 0f)
		{
			this.fadeLength = fadeLength;
		}

		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.run.name);
		}
	}
}
