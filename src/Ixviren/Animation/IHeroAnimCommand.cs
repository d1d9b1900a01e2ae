/*
 * Command contract: each implementation performs one action on the given GameHero.
 */
using UnityEngine;

namespace Ixviren.Animation
{
	public interface IHeroAnimCommand
	{
		void Execute(GameHero hero);
	}
}
