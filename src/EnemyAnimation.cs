using UnityEngine;

/// <summary>
/// Sits on an enemy's "Animation" trigger: when the hero comes close, the enemy plays its attack
/// with one of its attack sounds.
/// </summary>
public class EnemyAnimation : MonoBehaviour
{
    public Animation enemyAnimation;
    public AnimationClip attackClip;
    public EnemyInfo enemyInfo;

    public void AnimateAttack()
    {
        enemyAnimation.CrossFade(attackClip.name);
        if (enemyInfo.attackSounds.Length > 0)
            AudioManager.instance.PlayEnemyAttack(enemyInfo.RandomAttackSound());
    }
}
