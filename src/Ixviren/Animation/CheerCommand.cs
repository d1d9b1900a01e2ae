/*
 * Plays the high-score clip at once, then queues a cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class CheerCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.highScore.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
		}
	}
}
