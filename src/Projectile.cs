using System.Collections;
using UnityEngine;

/// <summary>
/// Spawned effect that lives maxLifetime seconds (0: until it ends itself, as a Wave does) and then
/// goes back to its pool, or is destroyed. Chaos missiles are first told to finish, and report back
/// with DestroyProjectileReadyMessage.
/// </summary>
public class Projectile : SpawnedObject
{
    /// <summary>
    /// Sent upwards by children that have finished; it names ReadyForDestruction.
    /// </summary>
    public static string DestroyProjectileReadyMessage = "ReadyForDestruction";

    public float maxLifetime;

    public override void Initialize()
    {
        base.Initialize();
        if (maxLifetime > 0)
            StartCoroutine(LiveOut());
    }

    private IEnumerator LiveOut()
    {
        yield return new WaitForSeconds(maxLifetime);
        ChaosMissilesTargetProvider missiles = GetComponentInChildren<ChaosMissilesTargetProvider>();
        if (missiles != null)
            missiles.SendMessage("InitDestruction");
        else
            ReadyForDestruction();
    }

    public void ReadyForDestruction()
    {
        StopAllCoroutines();
        InstanceManager.Instance.DestroyProp(transform);
    }
}
