/*
 * Plays the berserk-start clip at once, then queues a 0.1-second cross-fade into running.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StartBerserkCommand : IHeroAnimCommand
	{	
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.berserkStart.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.run.name, 0.1f);
		}
	}
}
