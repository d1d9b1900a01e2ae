/*
 * Fades the renderer's material color in from zero alpha to its starting alpha, then fades it out
 * so the fade-out ends when the linked projectile's maxLifetime runs out. Awake reads the starting
 * color once. OnPoolCreate calls Animate, the fade-in tween calls FadeOut when it completes, and
 * the coroutine waits before starting the fade-out tween. OnPoolRelease cancels the tweens on this
 * object.
 */
using UnityEngine;
using System.Collections;

public class AlphaTweenAnim : MonoBehaviour 
{
	public float fadeInTime;
	public LeanTweenType fadeInEase;
	public float fadeOutTime;
	public LeanTweenType fadeOutEase;
	public Projectile projectileComponent;
	/// <summary>
	/// The member's name is used as the shader property name, so it must match a color property on
	/// the material.
	/// </summary>
	public ColorName materialColorName = ColorName._TintColor;

	private Color initialColor;
	private Coroutine alphaCoroutine;

	void Awake()
	{
		initialColor = GetComponent<Renderer>().material.GetColor(materialColorName.ToString());
	}

	[Beebyte.Obfuscator.Skip()]
	void OnPoolCreate()
	{
		Animate();
	}

	[Beebyte.Obfuscator.Skip()]
	void OnPoolRelease()
	{
		StopCoroutine(WaitForFadeOut());
		LeanTween.cancel(gameObject);
	}

	public void Animate()
	{
		StopCoroutine(WaitForFadeOut());
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, UpdateAlpha, 0f, initialColor.a, fadeInTime).setEase(fadeInEase).setOnComplete(FadeOut);
	}

	private void UpdateAlpha(float alpha)
	{        
		GetComponent<Renderer>().material.SetColor(materialColorName.ToString(), new Color(initialColor.r, initialColor.g, initialColor.b, alpha));
	}

	private void FadeOut()
	{
		StartCoroutine(WaitForFadeOut());
	}
	private IEnumerator WaitForFadeOut()
	{
		// The hold time is lifetime minus both fades: 5 - (0.5 + 1) waits 3.5 seconds, so the
		// fade-out finishes at 5 seconds.
		yield return new WaitForSeconds(projectileComponent.maxLifetime - (fadeInTime + fadeOutTime));
		LeanTween.cancel(gameObject); // we must cancel the last alpha animation if there is one
		LeanTween.value(gameObject, UpdateAlpha, initialColor.a, 0f, fadeOutTime).setEase(fadeOutEase);
	}

	[Beebyte.Obfuscator.Skip()]
	public enum ColorName
	{
		_Color,
		_TintColor
	}
}
