/*
 * Plays the happy clip at 1.3 times speed with a 0.5-second cross-fade and queues idle after it.
 * After 3.3 seconds, a coroutine on the hero's info component cross-fades to run.
 */
using UnityEngine;
using System.Collections;

namespace Ixviren.Animation
{
	public class ReviveCommand : IHeroAnimCommand
	{
		private GameHero gameHero;

		public void Execute(GameHero gameHero)
		{
			this.gameHero = gameHero;

			gameHero.hero[gameHero.info.happy.name].speed = 1.3f;
			gameHero.hero.CrossFade(gameHero.info.happy.name, 0.5f);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
			gameHero.info.StartCoroutine(CrossFadeWithDelay(3.3f, gameHero.info.run.name));
		}

		private IEnumerator CrossFadeWithDelay(float delay, string anim)
		{
			yield return new WaitForSeconds(delay);
			gameHero.hero.CrossFade(anim);
		}
	}
}
