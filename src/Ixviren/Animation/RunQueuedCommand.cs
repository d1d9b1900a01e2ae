/*
 * Queues a cross-fade into the run clip over fadeLength seconds, to start after the clips now
 * playing finish.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class RunQueuedCommand : IHeroAnimCommand
	{
		private float fadeLength;
		
		public RunQueuedCommand(float fadeLength = 0f)
		{
			this.fadeLength = fadeLength;
		}

		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFadeQueued(gameHero.info.run.name, fadeLength);
		}
	}
}
