/*
 * Plays the skin-try clip at once, then queues a cross-fade back to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class SkinCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.skinTry.name);
			gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
		}
	}
}
