/*
 * Cross-fades a material's emission between consecutive glowTextures in an endless loop. Each step
 * waits waitTime, tweens _Blend from 0 to 1 over waitTime, then starts the next step from the
 * tween's completion callback.
 */
using UnityEngine;

public class AnimateAdditiveLayers : MonoBehaviour
{
    public Texture2D[] glowTextures;
    public float transitionTime;
    public float waitTime;

    Renderer thisRenderer;
    int currentIndex;

    LTDescr tween;

    // Use this for initialization
    void Start()
    {
        thisRenderer = GetComponent<MeshRenderer>();

        currentIndex = 0;
        Animate();
    }

    void Animate()
    {
        thisRenderer.material.SetTexture("_Emission1", glowTextures[currentIndex]);
        currentIndex++;
        // With three textures the pairs run 0 to 1, 1 to 2, then 2 to 0.
        if (currentIndex >= glowTextures.Length)
        {
            currentIndex = 0;
        }
        thisRenderer.material.SetTexture("_Emission2", glowTextures[currentIndex]);

        thisRenderer.material.SetFloat("_Blend", 0);
        tween = LeanTween.value(gameObject, delegate (float x) { thisRenderer.material.SetFloat("_Blend", x); }, 0, 1, waitTime).setDelay(waitTime).setOnComplete(Animate);
    }
}
