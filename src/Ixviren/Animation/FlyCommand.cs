/*
 * Stops every hero clip and cross-fades the body into the fly loop. It then plays the wings' start
 * clip, with their idle loop queued after it.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class FlyCommand : IHeroAnimCommand
	{
		const string wingsStartAnimation = "WingsFlyStart";
		const string wingsIdleAnimation = "WingsFlyIdle";

		public void Execute(GameHero gameHero)
		{
			while(gameHero.hero.isPlaying)
			{
				gameHero.hero.Stop();
			}

			gameHero.hero.CrossFade(gameHero.info.flyLoop.name);
			
			gameHero.wings.Play(wingsStartAnimation);
			gameHero.wings.PlayQueued(wingsIdleAnimation);
		}
	}
}
