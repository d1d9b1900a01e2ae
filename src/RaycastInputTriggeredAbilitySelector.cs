using UnityEngine;

/// <summary>
/// Picks an ability by raycasting ahead on a down swipe.
/// </summary>
public class RaycastInputTriggeredAbilitySelector : InputTriggeredAbilitySelector 
{
	/// <summary>
	/// Used to anchor the raycast to follow the character.
	/// </summary>
    public Transform dangerDetector;

	/// <summary>
	/// How far the raycast will look for dangerious situations.
	/// </summary>
    public int dangerSightDistance = 20;

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start() 
	{
		actionType = Control.ActionType.DownSwipe;
		base.Start();
	}

	/// <summary>
	/// Computer or detects the danger and calls the appropiate attack or defend
	/// function.
	/// </summary>
	protected override void Activate() 
	{
		RaycastHit hit;
		// 1<<2 is the step (every 4th track marker), not a mask: the line cast leaves out layer 2 (Ignore Raycast).
		ChunkManager.Instance.ChunkCast(dangerDetector.position, dangerSightDistance, out hit, (1<<2));

		// If nothing is hit, the fallback ability runs if there is one.
		if (hit.transform != null) 
		{
			ManageRaycastCollision(hit.transform);
		} 
		else if(otherAbility != null)
		{
			otherAbility.Activate(true);
		}
	}

	/// <summary>
	/// Manages the raycast collision.
	/// </summary>
	/// <param name="hit">Hit.</param>
	void ManageRaycastCollision(Transform hit)
	{
		// Projectiles trigger the special ability and enemies the normal one. Other tags fall back
		// to otherAbility.
		if (hit.CompareTag("Projectile"))
		{
			specialAbility.Activate(true);
		}
		else if(hit.CompareTag("Enemy"))
		{
			normalAbility.Activate(true);
		}
		else if(otherAbility != null)
		{
			otherAbility.Activate(true);
		}
	}
}
