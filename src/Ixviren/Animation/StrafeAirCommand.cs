/*
 * Plays the sideways flight clip for the stored direction at half speed, while the wings play the
 * clip for the opposite side. It then queues the body back into the fly loop and the wings into
 * their idle loop.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StrafeAirCommand : IHeroAnimCommand
	{
		private Direction direction;

		const string wingsIdleAnimation = "WingsFlyIdle";
		const string wingsLeftAnimation = "WingsFlyLeft";
		const string wingsRightAnimation = "WingsFlyRight";

		public StrafeAirCommand(Direction direction)
		{
			this.direction = direction;
		}

		public void Execute(GameHero gameHero)
		{		
			// A direction other than Left or Right plays no strafe clip and only queues the loops
			// below.
			switch(direction)
			{
				case Direction.Left:
					gameHero.hero[gameHero.info.flyLeft.name].speed = 0.5f;
					gameHero.hero.Play(gameHero.info.flyLeft.name);
					gameHero.wings.Play(wingsRightAnimation);
					break;
				case Direction.Right:
					gameHero.hero[gameHero.info.flyRight.name].speed = 0.5f;
					gameHero.hero.Play(gameHero.info.flyRight.name);
					gameHero.wings.Play(wingsLeftAnimation);
					break;
			}

			gameHero.hero.CrossFadeQueued(gameHero.info.flyLoop.name);
			
			gameHero.wings.PlayQueued(wingsIdleAnimation);
		}
	}
}
