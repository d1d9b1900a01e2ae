/*
 * While flying, the character keeps moving with flying particles, and its shadow shrinks toward
 * shadowScaleWhenJumping and fades. On exit the shadow tweens back to unit scale and the stronger
 * alpha.
 */
using UnityEngine;
using Ixviren.Animation;

public class CharacterFlyingState : StateBehaviour
{
  public Vector3 shadowScaleWhenJumping;
  
  public GameObject shadowObject;
  public float ascendTime = 0.4f;
  public float shadowDescentTime = 0.6f;
  /// <summary>
  /// Alphas are on a 0 to 255 scale and divided by 255 for LeanTween, so 22 gives about 0.086 and
  /// 55 about 0.216.
  /// </summary>
  public float shadowAlphaMin = 22f;
  public float shadowAlphaMax = 55f;
  
  public override void TransitionIn ()
  {
    base.TransitionIn ();
    
    characterController.shouldMoveChar = true;
    
    fxManager.ShowCharacterParticles (FXManager.CharacterParticlesType.Flying);
    
    LeanTween.scale (shadowObject, 
		                 shadowScaleWhenJumping, ascendTime).setEase (LeanTweenType.easeOutQuad);
		LeanTween.alpha (shadowObject, shadowAlphaMin / 255, ascendTime).setEase (LeanTweenType.easeOutQuad);
  }
  
  public override void TransitionOut ()
  {
    base.TransitionOut ();
    
    LeanTween.scale (shadowObject,
                     Vector3.one, shadowDescentTime).setEase (LeanTweenType.easeOutExpo);
		LeanTween.alpha (shadowObject, shadowAlphaMax / 255, shadowDescentTime).setEase (LeanTweenType.easeOutExpo);
  }
}
