/*
 * Hands out a set of child missiles to enemies and projectiles that enter this object's trigger,
 * and later removes them one by one. Children carrying ChaosMissileSteering are collected on start
 * and whenever a pool creates or releases the object. A trigger hit gives the last listed missile
 * a target. Messages about destroyed enemies or projectiles remove the matching missile.
 * InitDestruction removes the rest at short random gaps, then tells the parents the projectile is
 * ready to be destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChaosMissilesTargetProvider : MonoBehaviour
{
    /// <summary>
    /// Missiles not yet removed; the last entry is the one that receives new targets.
    /// </summary>
    private List<ChaosMissileSteering> missiles = new List<ChaosMissileSteering>();

    /// <summary>
    /// Colliders already given a missile, so each collider is targeted only once until the next
    /// reset.
    /// </summary>
    private List<Collider> enemies = new List<Collider>();

    public string particlePoolName;

    public AudioClip[] targetAcquiredSounds;

    private void Start()
    {
        this.ResetMissiles();
    }

    [Beebyte.Obfuscator.Skip]
    private void OnPoolCreate()
    {
        this.ResetMissiles();
    }

    [Beebyte.Obfuscator.Skip]
    private void OnPoolRelease()
    {
        this.ResetMissiles();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Targets are only assigned while the game is in its running state.
        if (!(GameStateManager.Instance.State is GameRunningState))
        {
            return;
        }

        if (other.CompareTag("Enemy") || other.CompareTag("Projectile"))
        {
            // The chosen missile stays in the list after getting a target, so later hits retarget
            // that same missile until it is removed. Picking the sound needs at least one clip in
            // targetAcquiredSounds.
            if (this.missiles.Count > 0 && !this.enemies.Contains(other))
            {
                Transform enemy = other.transform;
                this.missiles[this.missiles.Count - 1].GetComponent<ChaosMissileSteering>().SeekTarget(enemy);
                this.enemies.Add(other);
                AudioManager.instance.PlayEffect(this.targetAcquiredSounds[UnityEngine.Random.Range(0, this.targetAcquiredSounds.Length)], 1f);
            }
        }
    }

    private void ResetMissiles()
    {
        this.missiles.Clear();
        this.enemies.Clear();
        // Every child is reactivated and listed in child order, so a reused pooled object starts
        // again with its full set of missiles.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            child.gameObject.SetActive(true);
            this.missiles.Add(child.GetComponent<ChaosMissileSteering>());
        }
    }

    [Beebyte.Obfuscator.Skip]
    private void InitDestruction()
    {
        this.StartCoroutine(this.DestroyMissiles());
    }

    private void DestroyMissile(ChaosMissileSteering missile)
    {
        if (this.particlePoolName != string.Empty)
        {
            FXManager.Instance.PlayFX(this.particlePoolName, missile.transform.position, this.transform.rotation, null);
        }

        missile.gameObject.SetActive(false);
        this.missiles.Remove(missile);
    }

    private IEnumerator DestroyMissiles()
    {
        while (this.missiles.Count > 0)
        {
            this.DestroyMissile(this.missiles[this.missiles.Count - 1]);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.3f));
        }
            
        SendMessageUpwards(Projectile.DestroyProjectileReadyMessage, SendMessageOptions.DontRequireReceiver);
    }

    private void ProjectileDestroyed(GameObject destroyer)
    {
        ChaosMissileSteering missile = this.missiles.Find(x => x.gameObject == destroyer);
        if (missile != null)
        {
            this.DestroyMissile(missile);
        }
    }

    private void EnemyDestroyed(GameObject destroyer)
    {
        ChaosMissileSteering missile = this.missiles.Find(x => x.gameObject == destroyer);
        if (missile != null)
        {
            this.DestroyMissile(missile);
        }
    }
}
