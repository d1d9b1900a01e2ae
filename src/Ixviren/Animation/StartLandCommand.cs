/*
 * Leaves the body's animation alone. It plays the wings' end clip and queues their landing clip
 * after it.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public class StartLandCommand : IHeroAnimCommand
	{
		const string wingsEndAnimation = "WingsFlyEnd";
		const string wingsLandAnimation = "WingsFlyLand";
		
		public void Execute(GameHero gameHero)
		{
			gameHero.wings.Play(wingsEndAnimation);
			gameHero.wings.PlayQueued(wingsLandAnimation);
		}
	}
}
