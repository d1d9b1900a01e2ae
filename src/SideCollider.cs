using UnityEngine;
using System.Collections.Generic;
using Ixviren.Animation;
using Beebyte.Obfuscator;

/// <summary>
/// Side trigger that bounces a strafing character back from a wall, on the matching side only.
/// </summary>
[Skip]
public class SideCollider : MonoBehaviour
{
  private const string stumbleLAnimationName = "StumbleL";
  private const string stumbleRAnimationName = "StumbleR";
  
  [Skip]
  public enum ColliderSide { Left, Right };
  public ColliderSide colliderSide;
  
  public string[] tagsWhitelist;
  private List<string> helperTagList;
  public List<string> tagsIgnoreDisable;
  
  CharacterController cc;
  
  bool strafeActive = true;
  public bool BounceEnabled { get; set; }

  void Awake()
  {
    BounceEnabled = true;
    helperTagList = new List<string>(tagsWhitelist);
  }
  
  void Start()
  {
	  cc = CharacterController.Instance;
  }
  
  void OnTriggerEnter (Collider other)
  {		
    // Whitelisted tags never cause a bounce.
    if (helperTagList.Contains (other.tag))
      return;
	
	// Even while bouncing is disabled, tags in tagsIgnoreDisable still bounce.
	if (!BounceEnabled && !tagsIgnoreDisable.Contains(other.tag))
      return; 
	
    						
    //check if MC is being hit on the correct side
	
    if (cc.HasActive ("StrafeLeft") || cc.HasActive ("StrafeRight"))
    {		
      //don't proceed if MC already was hit against the sides
			if (!cc.isLocked && !cc.HasState ("CharacterDeadState") && cc.HasActive (colliderSide == ColliderSide.Left ? "StrafeLeft" : "StrafeRight"))
			{
				// Only a strafe into this side bounces. Locks before any other effect so a second
				// overlapping trigger can't bounce the character again.
				cc.isLocked = true;
			  if (colliderSide == ColliderSide.Left && cc.HasActive ("StrafeLeft") && !cc.HasState ("CharacterDeadState"))
			  {
			    // Bounces the character the opposite way, then stops the original strafe.
			    cc.ActivateAbility ("StrafeRight", true);
						var cmd = new StumbleCommand (Direction.Left);
						AnimationManager.Instance.ExecuteCommand (cmd);
			    cc.DisableStrafe ("StrafeLeft");
			  }
			  else if (colliderSide == ColliderSide.Right && cc.HasActive ("StrafeRight") && !cc.HasState ("CharacterDeadState"))
			  {
			    cc.ActivateAbility ("StrafeLeft", true);
						var cmd = new StumbleCommand (Direction.Right);
						AnimationManager.Instance.ExecuteCommand (cmd);
			    cc.DisableStrafe ("StrafeRight");
			  }
			  
			  AudioManager.instance.PlaySideHit();
			  
			  StatsManager.IncStat ("SideHits", 1);  //Must be before other stats out of respect for the achievements
			  
			  TouchSenseManager.PlayEffect (TouchSenseManager.Instance.lateralCollision);
			}
    }	
  }
}
