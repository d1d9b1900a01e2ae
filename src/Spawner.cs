using System;
using UnityEngine;

/// <summary>
/// Base for objects placed on a track chunk; callers must set chunk and propInfo before Spawn.
/// </summary>
public abstract class Spawner : MonoBehaviour
{
    [HideInInspector] public PropInfo propInfo;

    [HideInInspector] public Transform chunk;
    protected float position01;
    protected ChunkInfo chunkInfo;
    protected Transform spawn;

    protected Spawner()
    {
    }

    public virtual void Spawn(string spawnName)
    {
        this.chunkInfo = this.chunk.GetComponent<ChunkInfo>();
        // Prop instance is looked up by the name's hash code, so the name must match the
        // registered one exactly.
        this.spawn = InstanceManager.Instance.SpawnPropInstance(
            spawnName.StableHashCode(),
            ref this.propInfo,
            this.chunk,
            false,
            true);

        SpawnedObject component = this.spawn.GetComponent<SpawnedObject>();

        if (component != null)
        {
            Debug.Log(position01);
            component.enabled = true;
            component.chunk = this.chunk;
            component.propInfo = this.propInfo;
            component.position01 = this.position01;
        }
    }
}
