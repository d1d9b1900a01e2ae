/*
 * Plays the hero's attack clips in rotation. Each Execute stops the current animation, moves a
 * static index that all instances share, and plays that clip. If no further attack comes within
 * attackAnimationStreakTime seconds, the index resets to 0.
 */
using UnityEngine;
using System.Collections;

namespace Ixviren.Animation
{
	public class AttackCommand : IHeroAnimCommand
	{
		private static int animationIndex = 0;
		private GameHero gameHero;
		private Coroutine coroutine;
		public float attackAnimationStreakTime = 2f;

		public void Execute(GameHero gameHero)
		{
			this.gameHero = gameHero;
			gameHero.hero.Stop();
            // Restarting the coroutine makes the streak timer count from the latest attack.
            if(coroutine != null)
            {
				gameHero.info.StopCoroutine(coroutine);
            }

			// With three clips and index 0, the calls play clips 1, 2, then 0. After a reset, the
			// next streak starts again at clip 1.
			animationIndex = (animationIndex + 1) % gameHero.info.attack.Length;
			gameHero.hero.Play(gameHero.info.attack[animationIndex].name);

			coroutine = gameHero.info.StartCoroutine(AdvanceAttackAnimation());
		}

		private IEnumerator AdvanceAttackAnimation()
		{
			yield return new WaitForSeconds(attackAnimationStreakTime);
			animationIndex = 0;
		}		
	}
}
