/*
 * Does the basic spawn step. It reads the chunk's ChunkInfo and asks InstanceManager for an
 * instance keyed by the stable hash of the name. It then enables any SpawnedObject on that
 * instance and passes it chunk, propInfo and position01. chunk must be set before Spawn is called.
 */
using System;
using UnityEngine;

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
        // propInfo is passed by ref, so the call can change it before it is handed to
        // SpawnedObject.
        this.spawn = InstanceManager.Instance.SpawnPropInstance(
            spawnName.StableHashCode(),
            ref this.propInfo,
            this.chunk,
            false,
            true);

        SpawnedObject spawnedObject = this.spawn.GetComponent<SpawnedObject>();

        if (spawnedObject != null)
        {
            Debug.Log(position01);
            spawnedObject.enabled = true;
            spawnedObject.chunk = this.chunk;
            spawnedObject.propInfo = this.propInfo;
            spawnedObject.position01 = this.position01;
        }
    }
}
