using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of copies of one prefab, found by the hash of the prefab's name (StableHashCode, as the
/// chunk maps and InstanceManager key them). Released copies are kept inactive under the pool and
/// reused; OnPoolCreate and OnPoolRelease are sent to a copy and its children as it is taken and
/// given back.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    private static Dictionary<int, GameObjectPool> pools = new Dictionary<int, GameObjectPool>();

    public Transform Prefab;
    private Stack<Transform> released = new Stack<Transform>();

    public string PoolName { get { return Prefab.name; } }

    /// <summary>
    /// Returns null when no active pool has that name. Pools are collected from the scene on the
    /// first miss, so their order of waking does not matter.
    /// </summary>
    public static GameObjectPool GetPool(int nameHash)
    {
        GameObjectPool pool;
        if (!pools.TryGetValue(nameHash, out pool) || pool == null)
        {
            foreach (GameObjectPool scenePool in FindObjectsOfType<GameObjectPool>())
            {
                if (scenePool.Prefab != null)
                    pools[scenePool.PoolName.StableHashCode()] = scenePool;
            }
            pools.TryGetValue(nameHash, out pool);
        }
        return pool;
    }

    /// <summary>
    /// The copy keeps the prefab's name, so its name hash leads back to this pool.
    /// </summary>
    public Transform GetInstance(Vector3 position, Quaternion rotation, Transform parent)
    {
        Transform instance = null;
        while (instance == null && released.Count > 0)
            instance = released.Pop();
        if (instance == null)
        {
            instance = Instantiate(Prefab, position, rotation);
            instance.name = Prefab.name;
        }

        instance.parent = parent;
        instance.position = position;
        instance.rotation = rotation;
        instance.gameObject.SetActive(true);
        instance.gameObject.BroadcastMessage("OnPoolCreate", null, SendMessageOptions.DontRequireReceiver);
        return instance;
    }

    /// <summary>
    /// Giving back a copy that is already released does nothing.
    /// </summary>
    public void ReleaseInstance(Transform instance)
    {
        if (released.Contains(instance))
            return;
        instance.gameObject.BroadcastMessage("OnPoolRelease", null, SendMessageOptions.DontRequireReceiver);
        instance.gameObject.SetActive(false);
        instance.parent = transform;
        released.Push(instance);
    }
}
