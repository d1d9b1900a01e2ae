/*
 * Plays the hero's weapon-try clip by name, then queues a cross-fade to the idle clip so the hero
 * returns to idle afterwards.
 */
using UnityEngine;

namespace Ixviren.Animation
{
    public class WeaponCommand : IHeroAnimCommand
    {

        #region IHeroAnimCommand implementation
        public void Execute(GameHero gameHero)
        {
            gameHero.hero.Play (gameHero.info.weaponTry.name);
            gameHero.hero.CrossFadeQueued(gameHero.info.idle.name);
        }
        #endregion
    }
}
