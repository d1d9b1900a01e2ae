/*
 * Plays the side-hit clip for the direction given at construction and queues the run clip after
 * it. Any other direction only queues running.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StumbleCommand : IHeroAnimCommand
	{
		private Direction direction;
		
		public StumbleCommand(Direction direction)
		{
			this.direction = direction;
		}
		
		public void Execute(GameHero gameHero)
		{		
			switch(direction)
			{
				case Direction.Left:
					gameHero.hero.Play(gameHero.info.hitSideLeft.name);
					break;
				case Direction.Right:
					gameHero.hero.Play(gameHero.info.hitSideRight.name);
					break;
			}

			gameHero.hero.PlayQueued(gameHero.info.run.name);			
		}
	}
}
