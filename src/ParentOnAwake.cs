/*
 * Moves this object under newParent on awake; a null newParent moves it to the scene root.
 */
using UnityEngine;

public class ParentOnAwake : MonoBehaviour
{
	public Transform newParent;

	public virtual void Awake()
	{
        this.transform.parent = this.newParent;
	}
}
