/*
 * Plays the flying-landing clip on the hero at once.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class FinishLandCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.Play(gameHero.info.flyLand.name);
		}
	}
}
