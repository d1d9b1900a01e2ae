using UnityEngine;
using Beebyte.Obfuscator;

/// <summary>
/// Enemy on the track. It waits until its spawner's trigger activates it, then charges with its
/// animation and charge sound; an exploding enemy is switched off when the hero runs into it.
/// </summary>
public class Enemy : MonoBehaviour
{
    [Skip]
    public enum InteractionType
    {
        Default,
        Exploding
    }

    public InteractionType interactionType;
    /// <summary>
    /// Category name in the death analytics event.
    /// </summary>
    public string GAEventName;

    public void Activate()
    {
        Animation enemyAnimation = GetComponentInChildren<Animation>();
        if (enemyAnimation != null)
            enemyAnimation.Play();
        EnemyInfo info = GetComponent<EnemyInfo>();
        if (info != null && info.chargeSound != null)
            AudioManager.instance.PlayEffect(info.chargeSound);
    }

    public void Deactivate()
    {
        StopAllCoroutines();
        Animation enemyAnimation = GetComponentInChildren<Animation>();
        if (enemyAnimation != null)
            enemyAnimation.Stop();
    }
}
