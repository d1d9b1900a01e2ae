/*
 * Runs the base UnlockableItemsManager Awake, then exposes this object as the static Instance.
 */
using UnityEngine;

public class ShieldManager : UnlockableItemsManager {

    private static ShieldManager instance;

    public static ShieldManager Instance { get { return instance; } }


    override protected void Awake()
    {
        base.Awake();
        instance = this;
    }

    
}
