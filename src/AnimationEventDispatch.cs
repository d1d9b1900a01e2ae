/*
 * Called from an animation event to play this projectile's impact sound against an unknown surface
 * material.
 */
using UnityEngine;

public class AnimationEventDispatch : MonoBehaviour
{
    public ProjectileInfo projectileInfo;
    public void AnimationEventTriggered()
    {
        AudioManager.instance.PlayProjectileImpact(projectileInfo, ObjectMaterial.MaterialTypes.Unknown);
    }
}
