/*
 * Cross-fades the hero to the death-fall clip over 0.1 seconds.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class FallCommand : IHeroAnimCommand
	{
		public FallCommand()
		{
		}

		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.deathFall.name, 0.1f);
		}
	}
}
