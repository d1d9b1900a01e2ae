/*
 * The base for spawners fired by a trigger. Subclasses implement Trigger and use triggered as a
 * once-only guard. SetExpectedMobsType only stores expectedMobsType.
 */
using UnityEngine;

public abstract class TriggeredSpawner : Spawner
{
  protected TriggeredSpawner.TriggeredObjectState state;
  protected bool triggered;
  protected ChunkMap.MobsType expectedMobsType;
  public ChunkMap.MobsType mobsType;

  public abstract void Trigger();

  protected TriggeredSpawner()
  {
  }

  public void SetExpectedMobsType(ChunkMap.MobsType newMobsType)
  {
    this.expectedMobsType = newMobsType;
  }

  public enum TriggeredObjectState
  {
    Inactive,
    Idle,
    Triggered,
  }
}
