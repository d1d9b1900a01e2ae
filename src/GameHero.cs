/*
 * Holds the Animation components used for hero animations. AnimationManager assigns hero, info and
 * the death animation later. The constructor takes the wings Animation from FXManager.Instance and
 * sets playback speeds: landing and ending play five times faster, and left and right turns play
 * at half speed.
 */
using UnityEngine;

public class GameHero
{
	GameObject wingsObj;
    private const string wingsStartAnimation = "WingsFlyStart";
    private const string wingsIdleAnimation = "WingsFlyIdle";
    private const string wingsEndAnimation = "WingsFlyEnd";
    private const string wingsLandAnimation = "WingsFlyLand";
    private const string wingsLeftAnimation = "WingsFlyLeft";
    private const string wingsRightAnimation = "WingsFlyRight";

    public GameHero()
    {
		wingsObj = FXManager.Instance.wings;
		wings = wingsObj.GetComponent<Animation>();
        wings[wingsLandAnimation].speed = 5;
        wings[wingsEndAnimation].speed = 5;
        wings[wingsLeftAnimation].speed = 0.5f;
        wings[wingsRightAnimation].speed = 0.5f;
    }

    public Animation hero { get; set; }
    public Animation wings { get; set; }
    public AnimationInfo info { get; set; }
    public ObjectInfo.DeathAnimation deathAnimaton { get; set; }

}
