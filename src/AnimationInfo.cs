/*
 * Holds the animation clips a character uses. The clips are set in the Inspector, and an Animation
 * component is required on the same object to play them. Most states have one clip, while attacks,
 * jump attacks and menu idles take arrays of variants.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationInfo : ObjectInfo
{
	public AnimationClip run;
	public AnimationClip strafeLeft;
	public AnimationClip strafeRight;

    /// <summary>
    /// FXInfo reads attack[1] by index, so characters that carry FXInfo need at least two clips
    /// here.
    /// </summary>
    public AnimationClip[] attack;
    public AnimationClip[] attackFromJump;
    
    public AnimationClip defend;
    public AnimationClip defendFromJump;
	
	public AnimationClip jumpLoop;
	public AnimationClip jumpLand;

    public AnimationClip hitSideLeft;
    public AnimationClip hitSideRight;

	public AnimationClip flyLoop;
	public AnimationClip flyLand;
	public AnimationClip flyLeft;
	public AnimationClip flyRight;
	
	public AnimationClip berserkStart;
	public AnimationClip berserkEnd;

    public AnimationClip deathFrontalImpact1;
    public AnimationClip deathFrontalImpact2;
    public AnimationClip deathEnemy1;
    public AnimationClip deathEnemy2;
    public AnimationClip deathEnemy3;
	public AnimationClip deathFall;
	public AnimationClip highScore;

	public AnimationClip idle;
	public AnimationClip[] menuIdle;
	public AnimationClip bored;
	public AnimationClip happy;
	public AnimationClip sad;

	public AnimationClip weaponTry;
	public AnimationClip skinTry;
}
