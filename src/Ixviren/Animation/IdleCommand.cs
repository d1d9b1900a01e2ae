/*
 * Cross-fades the hero from its current clip to idle.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class IdleCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			gameHero.hero.CrossFade(gameHero.info.idle.name);
		}
	}
}
