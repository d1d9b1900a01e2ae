/*
 * Cross-fades to a random menu idle clip, then queues a 0.3-second cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation 
{
	public class MenuIdleCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			// The int overload of Random.Range excludes the upper bound, so the index stays inside
			// the array.
			int idleAnimationIndex = Random.Range(0, gameHero.info.menuIdle.Length);
			gameHero.hero.CrossFade(gameHero.info.menuIdle[idleAnimationIndex].name);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name, 0.3f);
		}
	}
}
