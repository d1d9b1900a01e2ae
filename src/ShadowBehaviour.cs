using UnityEngine;

/// <summary>
/// The hero's shadow on the track. For a run it takes the look of the current hero's own shadow.
/// </summary>
public class ShadowBehaviour : MonoBehaviour
{
    public Renderer shadowRenderer;

    /// <summary>
    /// Back to full size and visible, e.g. after a jump shrank it or on revive.
    /// </summary>
    public void Reset()
    {
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
        shadowRenderer.enabled = true;
    }

    /// <summary>
    /// Also shows the shadow again, which the intro hid.
    /// </summary>
    public void SetCustomizedShadow(HeroInfo hero)
    {
        Renderer heroShadow = hero.shadow != null ? hero.shadow.GetComponent<Renderer>() : null;
        if (heroShadow != null)
            shadowRenderer.material = heroShadow.material;
        gameObject.SetActive(true);
        Reset();
    }
}
