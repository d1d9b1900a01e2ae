using UnityEngine;

/// <summary>
/// Object placed on a track chunk while the game runs; the spawner fills chunk, position01 (0 to 1
/// along the chunk) and propInfo before calling Initialize.
/// </summary>
public class SpawnedObject : MonoBehaviour
{
    [HideInInspector] public Transform chunk;
    [HideInInspector] public float position01;
    [HideInInspector] public PropInfo propInfo;

    /// <summary>
    /// Starts the object's own behaviour once it is placed; a plain spawned object has none.
    /// </summary>
    public virtual void Initialize()
    {
    }
}
