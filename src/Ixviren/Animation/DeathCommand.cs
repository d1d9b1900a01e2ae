/*
 * Stops all hero animation, then cross-fades over 0.1 seconds to the death clip chosen by the
 * hero's deathAnimaton value. Any value without a case falls back to the first frontal-impact
 * clip.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class DeathCommand : IHeroAnimCommand
	{
		public void Execute(GameHero gameHero)
		{
			// Stop is called again until isPlaying reports false, so no clip is still active when
			// the cross-fade starts.
			while(gameHero.hero.isPlaying)
			{
				gameHero.hero.Stop();
			}

			AnimationClip deathAnimation;
			switch (gameHero.deathAnimaton) 
			{
				case ObjectInfo.DeathAnimation.deathEnemy1:
					deathAnimation = gameHero.info.deathEnemy1;
					break;
				case ObjectInfo.DeathAnimation.deathEnemy2:
					deathAnimation = gameHero.info.deathEnemy2;
					break;
				case ObjectInfo.DeathAnimation.deathEnemy3:
					deathAnimation = gameHero.info.deathEnemy3;
					break;
				case ObjectInfo.DeathAnimation.deathFrontalImpact1:
					deathAnimation = gameHero.info.deathFrontalImpact1;
					break;
				case ObjectInfo.DeathAnimation.deathFrontalImpact2:
					deathAnimation = gameHero.info.deathFrontalImpact2;
					break;
				default:
					deathAnimation = gameHero.info.deathFrontalImpact1;
					break;
			}

			gameHero.hero.CrossFade(deathAnimation.name, 0.1f);
		}
	}
}
