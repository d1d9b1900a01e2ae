/*
 * Cross-fades to the bored clip, then queues a cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class BoredCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.bored.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
		}
	}
}
