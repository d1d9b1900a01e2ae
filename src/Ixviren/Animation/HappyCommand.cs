/*
 * Cross-fades to the happy clip over crossFadeTime seconds (0 by default), then queues a
 * cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class HappyCommand : IHeroAnimCommand
	{
		private float crossFadeTime;

		public HappyCommand(float crossFadeTime = 0f)
		{
			this.crossFadeTime = crossFadeTime;
		}

		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.happy.name, crossFadeTime);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
		}
	}
}
