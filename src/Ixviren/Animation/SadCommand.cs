/*
 * Plays the sad clip at once, then queues a cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class SadCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.sad.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
		}
	}
}
