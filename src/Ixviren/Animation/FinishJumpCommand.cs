/*
 * Cross-fades to the jump-landing clip, then queues a cross-fade into running.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class FinishJumpCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.jumpLand.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.run.name);
		}
	}
}
