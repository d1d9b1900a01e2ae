/*
 * Spawns one enemy on a chunk and activates its Enemy component when the spawner is first
 * triggered. A prespawned spawner creates the enemy at Start, while the game is running; any other
 * spawner creates it at trigger time. The name comes from the current mobs stage for mobsType, or
 * from defaultSpawnling. Spawn uses the prop tile for both the position along the chunk and the
 * rotation.
 */
using System;
using UnityEngine;

public class EnemySpawner : TriggeredSpawner
{
    public bool isPrespawned;
    public bool useMobsStages = true;

    public string defaultSpawnling = string.Empty;

    public EnemySpawner() { }

    private void Start()
    {
        if (this.isPrespawned && GameStateManager.Instance.State is GameRunningState)
            this.SpawnRandom();
    }

    public override void Trigger()
    {
        // The triggered flag lets this body run once. Without a chunk nothing happens and the flag
        // stays false.
        if (this.chunk != null && !this.triggered)
        {
            this.triggered = true;
            if (!this.isPrespawned)
                this.SpawnRandom();
            // When SpawnRandom produced nothing, Activate is not called.
            if (this.spawn)
                this.spawn.GetComponent<Enemy>().Activate();
        }
    }

    private void SpawnRandom()
    {
        string spawnName = string.Empty;

        if (this.useMobsStages)
        {
            spawnName = DifficultyManager.instance.CurrentMobsStage.GetRandomName(this.mobsType);

            // An empty name from the stage means no enemy is spawned for this type.
            if (spawnName != string.Empty)
                this.Spawn(spawnName);
        }
        else
        {
            spawnName = this.defaultSpawnling;
            this.Spawn(this.defaultSpawnling);
        }
    }

    public override void Spawn(string spawnName)
    {
        this.chunkInfo = this.chunk.GetComponent<ChunkInfo>();
        this.spawn = InstanceManager.Instance.SpawnPropInstance(
            spawnName.StableHashCode(),
            ref this.propInfo,
            this.chunk,
            true,
            true);
        // The cast to float keeps the fraction. With LaneCount + 1 = 6 and tile 13, 13 / 6 * 4 ≈
        // 8.67, which is then divided by meshStripLength.
        this.position01 = (float) this.propInfo.tile / (ChunkInfo.LaneCount + 1) * 4f /
                          this.chunkInfo.meshStripLength;
        // The remainder is the lane within the row, 60 degrees per lane: tile 13 with 6 gives 1,
        // so 60 degrees.
        this.spawn.GetChild(0).localRotation = Quaternion.Euler(0.0f, 0.0f,
            this.propInfo.tile % (ChunkInfo.LaneCount + 1) * 60);
        SpawnedObject spawnedObject = this.spawn.GetComponent<SpawnedObject>();
        if (spawnedObject != null)
        {
            spawnedObject.enabled = true;
            spawnedObject.chunk = this.chunk;
            spawnedObject.propInfo = this.propInfo;
            spawnedObject.position01 = this.position01;
        }

        ChunkManager.PutTransformOnChunk(this.spawn, this.chunk, this.position01);
    }
}
