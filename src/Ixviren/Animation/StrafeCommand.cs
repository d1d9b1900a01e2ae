/*
 * Plays the strafe clip for the direction given at construction and queues the run clip after it.
 * Any other direction only queues running.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StrafeCommand : IHeroAnimCommand
	{
		private Direction direction;

		public StrafeCommand(Direction direction)
		{
			this.direction = direction;
		}

		public void Execute(GameHero gameHero)
		{		
			switch(direction)
			{
				case Direction.Left:
					gameHero.hero.Play(gameHero.info.strafeLeft.name);
					break;
				case Direction.Right:
					gameHero.hero.Play(gameHero.info.strafeRight.name);
					break;
			}

			gameHero.hero.PlayQueued(gameHero.info.run.name);			
		}
	}
}
