/*
 * Base for triggers; each subclass defines what Activate does.
 */
using UnityEngine;

public abstract class TriggerBehaviour : MonoBehaviour
{
    public abstract void Activate();
}
