using System;
using UnityEngine;

/// <summary>
/// Script handling collision when the characters <code>isFlying</code> is triggered by Ability Item.
/// </summary>
public class TriggerCollisionWhenFlying : MonoBehaviour
{

	private void OnTriggerEnter(Collider other)
	{
		// Only colliders tagged Trigger that carry an EnemyTriggerBehaviour are passed on; other
		// triggers are ignored while flying.
		if (other.tag.Equals("Trigger"))
		{
			TriggerBehaviour tb = other.GetComponent<TriggerBehaviour> ();
			if (tb != null && tb is EnemyTriggerBehaviour)
				CollisionManager.instance.HandleTriggerCollisionWhenFlying (other);	
		}
	}

}
