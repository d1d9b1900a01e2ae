/*
 * Holds a character's two attack trails and picks one from the attack animation that is playing.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class FXInfo : MonoBehaviour {

	public WeaponHitTrail attackTrail1;
	public WeaponHitTrail attackTrail2;
	public Renderer skinRenderer;

	AnimationInfo animInfo;

	/// <summary>
	/// Returns the second trail while attack[1] from AnimationInfo plays, otherwise the first. The
	/// AnimationInfo is looked up once, then cached.
	/// </summary>
	public WeaponHitTrail AttackTrail
	{
		get { 
			if(animInfo == null)
				animInfo = GetComponent<AnimationInfo>();
			if(GetComponent<Animation>().IsPlaying(animInfo.attack[1].name))
				return attackTrail2;
			else
				return attackTrail1;
		}
	}
	
	public void SetTrailColor(Color newColor)
	{
		attackTrail1.ResetWithColor(newColor);
		attackTrail2.ResetWithColor(newColor);
	}
}
