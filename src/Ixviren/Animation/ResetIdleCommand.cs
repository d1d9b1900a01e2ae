using UnityEngine;

namespace Ixviren.Animation
{
	public class ResetIdleCommand : IHeroAnimCommand
	{
		/// <summary>
		/// Idle replaces the current clip only while run is playing.
		/// </summary>
		public void Execute(GameHero gameHero)
		{
			//reset to run animation speed
			gameHero.hero[gameHero.info.run.name].speed = 1;
			//reset wings
			gameHero.wings.Play("EmptyAnimation");
			//stop dancing
			if (gameHero.hero.IsPlaying (gameHero.info.run.name))
			{
				gameHero.hero.Play (gameHero.info.idle.name);
			}
		}
	}
}
