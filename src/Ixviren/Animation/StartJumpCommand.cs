/*
 * Plays the jump loop clip on the hero at once.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StartJumpCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.jumpLoop.name);
		}
	}
}
