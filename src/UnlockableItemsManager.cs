/*
 * Base for managers of unlockable items. Awake gathers every UnlockableObjectInfo under this
 * object, keeps each with its GameObject in matching index order, registers it by the stable hash
 * of its sid and loads its shop data. Subclasses overriding Awake must call base.Awake, and
 * ShopManager.Instance has to exist by then.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class UnlockableItemsManager : MonoBehaviour
{
    protected Dictionary<int, UnlockableObjectInfo> itemDictionary;
    protected GameObject[] objects;
    protected UnlockableObjectInfo[] infos;
    public UnlockableObjectInfo.SocketType socketType;

    protected UnlockableItemsManager() { }

    protected virtual void Awake()
    {
        itemDictionary = new Dictionary<int, UnlockableObjectInfo>();
        // The parameterless overload skips inactive children, so disabled items are not managed.
        UnlockableObjectInfo[] unlockables = GetComponentsInChildren<UnlockableObjectInfo>();

        infos = new UnlockableObjectInfo[unlockables.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = unlockables[i];
        }

        objects = new GameObject[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            objects[i] = infos[i].gameObject;
            // Two items whose sids yield the same hash make Add throw ArgumentException.
            itemDictionary.Add(infos[i].sid.StableHashCode(), infos[i]);
            infos[i].Load(ShopManager.Instance.GetItem(infos[i].sid));
        }
    }

    public UnlockableObjectInfo[] GetInfosByOwnerID(string ownerID)
    {
        List<UnlockableObjectInfo> res = new List<UnlockableObjectInfo>();
        for (int i = 0; i < infos.Length; i++)
        {
            // Items with an empty ownerID belong to every owner; a null ownerID matches neither
            // test unless the argument is also null.
            if (ownerID == infos[i].ownerID || infos[i].ownerID == string.Empty)
                res.Add(infos[i]);
        }

        return res.ToArray();
    }

    public UnlockableObjectInfo[] Infos
    {
        get
        {
            return infos;
        }
    }

    public Int32 Length
    {
        get
        {
            return infos.Length;
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for a hash that isn't registered. Callers pass
    /// sid.StableHashCode().
    /// </summary>
    public UnlockableObjectInfo GetItemByHash(int hash)
    {
        return itemDictionary[hash];
    }
}
