/*
 * Cross-fades to the berserk-end clip over 0.1 seconds and queues the run clip to play after it.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class FinishBerserkCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.berserkEnd.name, 0.1f);
			gameHero.hero.PlayQueued(gameHero.info.run.name);
		}
	}
}
