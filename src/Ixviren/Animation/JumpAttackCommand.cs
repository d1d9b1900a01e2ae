/*
 * Plays attack-from-jump clips in rotation, with the index kept per instance. Execute plays the
 * clip at the current index. Its coroutine moves the index on for the next call, then resets it to
 * 0 after attackAnimationStreakTimeFromJump seconds.
 */
using UnityEngine;
using System.Collections;

namespace Ixviren.Animation
{
	public class JumpAttackCommand : IHeroAnimCommand
	{
		private int animationIndex;
		private GameHero gameHero;
		private float attackAnimationStreakTimeFromJump = 2f;

		public void Execute(GameHero gameHero)
		{
			this.gameHero = gameHero;
			gameHero.hero.Stop();
			gameHero.info.StopCoroutine(AdvanceAttackAnimationFromJump());

			gameHero.hero.Play(gameHero.info.attackFromJump[animationIndex].name);

			gameHero.info.StartCoroutine(AdvanceAttackAnimationFromJump());

		}
		private IEnumerator AdvanceAttackAnimationFromJump()
		{		    
			// The index moves before the wait, so the first call plays clip 0 and a quick second
			// call plays clip 1.
			animationIndex = (animationIndex + 1) % gameHero.info.attackFromJump.Length;
			yield return new WaitForSeconds(attackAnimationStreakTimeFromJump);
			animationIndex = 0;
		}
	}
}
