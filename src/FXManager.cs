/*
 * Drives the visual effects around the current hero: particle bursts looked up by type, a berserk
 * glow with a trail and scaling, flying wings with wind and fog changes, coin flashes and pooled
 * destroy effects. Awake registers one ParticleBatch per type from components on the same object.
 * SetHero must run before the rim light, falloff or death effects are used, because they read the
 * hero's FXInfo, AnimationInfo and Animation. Rim alpha, shader falloff, scale and fog are
 * animated with LeanTween, and tween ids are kept in fields so each new tween of a kind can cancel
 * the previous one.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;

[Skip]
public class FXManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last FXManager to wake is the one Instance returns.
    /// </summary>
    private static FXManager instance;
    /// <summary>
    /// Particle counts emitted one after another by the thunder coroutine, 0.1 seconds apart; for
    /// example {5, 10, 5} gives three bursts spread over 0.2 seconds.
    /// </summary>
    public int[] thunderEmitValues;
    /// <summary>
    /// Colour written by ChangeAlpha; RimLightFadeIn replaces it before each fade in, so a fade out
    /// keeps the last colour faded in.
    /// </summary>
    public Color rimLightColor;
    public GameObject berserkTrail;
    /// <summary>
    /// End value of the berserk falloff tween, which starts from defaultFalloffValue.
    /// </summary>
    public float targetFalloffValue;
    public AnimationCurve rimLightAnimation;
    public GameObject coinFlash;
    public Transform fxPivot;
    public GameObject wings;
    public GameObject wind;
    public GameObject fallingFeathers;
    /// <summary>
    /// Set by ChangeFog and cleared by ResetFog, so the fog is tweened back only once after being
    /// shifted.
    /// </summary>
    private bool fogChanged;

    public ObjectMaterial.MaterialTypes fallbackDestroyFXMaterial;
    public float berserkTrailDelayTime = 1f;
    public float defaultFalloffValue = 3f;
    public float coinFlashScaleTime = 0.05f;
    public float coinFlashScaleFactor = 3.5f;
    /// <summary>
    /// Duration of the tween that shrinks the coin flash back to zero.
    /// </summary>
    public float restoreTime = 0.03f;
    [SkipRename]
    public string immuneToAlphaTag = "FXImmuneToAlphaChange";
    /// <summary>
    /// Overwritten in Start with the scene's fog distances; during flight the start distance moves
    /// in by nearFogIncreaseAmount and the end by farFogIncreaseAmount, e.g. 20 to -14 and 50 to 40
    /// with the field defaults.
    /// </summary>
    public float nearFog = 20f;
    public float farFog = 50f;
    public float nearFogIncreaseAmount = 34f;
    public float farFogIncreaseAmount = 10f;

    [HideInInspector]
    public FXInfo info;
    private AnimationInfo animationInfo;
    private Animation heroAnimation;
    private HeroInfo heroInfo;
    private GameObject characterPivot;

    [Skip]
    private Dictionary<ObjectMaterial.ParticleTypes, ParticleBatch> particleBatches;

    private LTDescr colorChange;
    /// <summary>
    /// uniqueId of the falloff buildup tween, so StopBerserkFX can cancel that tween alone.
    /// </summary>
    private int berserkBuildup;
    private int rimLightReferenceCount;
    /// <summary>
    /// uniqueId of the running rim fade; each fade cancels it first so a fade in and a fade out
    /// never run together.
    /// </summary>
    private int rimFadeTween;
    /// <summary>
    /// Id of the last scale tween, cancelled before each new scale so two scales on the same target
    /// don't overlap.
    /// </summary>
    private int berserkTweenId;

    public static FXManager Instance { get { return instance; } }

    [Skip]
    public enum CharacterParticlesType
    {
        Default = 0,
        Running,
        Flying
    }

    private void Awake()
    {
        instance = this;

        ParticleBatch[] particlesBatchArray = GetComponents<ParticleBatch>();
        particleBatches = new Dictionary<ObjectMaterial.ParticleTypes, ParticleBatch>();
        for (int i = 0; i < particlesBatchArray.Length; i++)
        {
            particleBatches.Add(particlesBatchArray[i].type, particlesBatchArray[i]);
        }
    }
    /// <summary>
    /// Moves this object under the hero holder, 0.3 units below it, and records the scene fog
    /// distances as the baseline that ChangeFog and ResetFog tween from and back to.
    /// </summary>
    private void Start()
    {
        characterPivot = GameObject.Find("CharacterPivot");
        transform.parent = HeroManager.Instance.charactersHolder.transform;
        transform.localPosition = new Vector3(0, -0.3f, 0);

        fogChanged = false;
        nearFog = RenderSettings.fogStartDistance;
        farFog = RenderSettings.fogEndDistance;
    }
    /// <summary>
    /// GenericDeath waits for the length of the hero's deathEnemy1 clip before playing, so the
    /// burst lines up with the end of that animation.
    /// </summary>
    public void EmitParticles(ObjectMaterial.ParticleTypes particleType, float time = 0)
    {
        switch (particleType)
        {
            case ObjectMaterial.ParticleTypes.GenericDeath:
                {
                    StartCoroutine(EmitGenericDeathFXWithDelay(heroAnimation[(animationInfo.deathEnemy1).name].length));
                    break;
                }
            default:
                if (particleType != ObjectMaterial.ParticleTypes.Unknown)
                {
                    // A nonzero time runs the passive effect for that long when the batch has one;
                    // otherwise the active effect plays once, and types with no batch are ignored.
                    if (particleBatches.ContainsKey(particleType) && particleBatches[particleType].passiveEffect != null && time != 0)
                    {
                        particleBatches[particleType].ActivatePassive(time);
                    }
                    else if (particleBatches.ContainsKey(particleType) && particleBatches[particleType].activeEffect != null)
                        particleBatches[particleType].activeEffect.Play();
                }
                break;
        }
    }
    /// <summary>
    /// Types without a batch or without a passive effect are skipped.
    /// </summary>
    public void StopPassiveEmission(ObjectMaterial.ParticleTypes particleType)
    {
        if (particleBatches.ContainsKey(particleType) && particleBatches[particleType].passiveEffect != null)
        {
            particleBatches[particleType].StopPassive();
        }
    }
    public void EmitThunder(float delay)
    {
        StartCoroutine(EmitThunderFX(delay));
    }
    /// <summary>
    /// Enum.Parse is case sensitive and throws for names that aren't members of ParticleTypes.
    /// </summary>
    public void EmitParticles(string particleTypeName)
    {
        ObjectMaterial.ParticleTypes particleType = (ObjectMaterial.ParticleTypes)Enum.Parse(typeof(ObjectMaterial.ParticleTypes), particleTypeName);
        EmitParticles(particleType);
    }
    private IEnumerator EmitGenericDeathFXWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        particleBatches[ObjectMaterial.ParticleTypes.GenericDeath].activeEffect.Play();
    }
    /// <summary>
    /// Plays the revive sound at once; after the delay it resets any running shake before starting
    /// a short new one, then plays the spark and emits each thunder count.
    /// </summary>
    private IEnumerator EmitThunderFX(float delay)
    {
        AudioManager.instance.PlayRevive();
        yield return new WaitForSeconds(delay);
        CameraMovement.instance.ResetCameraShake();
        CameraMovement.ShakeCamera(0.2f, 0.1f, 0.4f, false);
        particleBatches[ObjectMaterial.ParticleTypes.ThunderSpark].activeEffect.Play();
        for (int i = 0; i < thunderEmitValues.Length; i++)
        {
            particleBatches[ObjectMaterial.ParticleTypes.Thunder].activeEffect.Emit(thunderEmitValues[i]);
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void StartBerserkTrailDelayed()
    {
        // Started by name so StopBerserkTrail can stop it with StopCoroutine(string), which only
        // finds coroutines started by name.
        StartCoroutine("StartBerserkTrail");
    }

    public void StopBerserkTrail()
    {
        // Stopping the pending delay first keeps a trail that was scheduled but not yet shown from
        // appearing after berserk ends.
        StopCoroutine("StartBerserkTrail");
        if (berserkTrail != null)
            berserkTrail.gameObject.SetActive(false);
    }

    public IEnumerator StartBerserkTrail()
    {
        yield return new WaitForSeconds(berserkTrailDelayTime);
        if (berserkTrail != null)
            berserkTrail.gameObject.SetActive(true);
    }

    /// <summary>
    /// Parents the wind to the character pivot and places it forward along local z; StopWindFX
    /// returns it under this object.
    /// </summary>
    public void StartWindFX(float forward)
    {
        wind.transform.parent = characterPivot.transform;
        wind.transform.localPosition = new Vector3(0, 0, forward);
        wind.SetActive(true);
    }
    public void StopWindFX()
    {
        wind.SetActive(false);
        wind.transform.parent = this.transform;
    }
    /// <summary>
    /// Fades the rim light to col, schedules the trail, scales the target over 0.6 seconds, starts
    /// the falloff buildup, then moves the camera back.
    /// </summary>
    public void StartBerserkFX(GameObject target, Vector3 scale, float berserkDuration, Color col)
    {
        RimLightFadeIn(col);
        // The counter is only incremented here; nothing reads or decrements it.
        rimLightReferenceCount++;

        StartBerserkTrailDelayed();
        ScaleObject(target, scale, 0.6f, 0f);

        StartBerserkBuildup(berserkDuration);

        CameraMovement.MoveFar();
    }
    private void StartBerserkBuildup(float berserkDuration)
    {
        // Runs 0.2 seconds shorter than the berserk, e.g. a duration of 5 gives a 4.8 second
        // buildup eased by rimLightAnimation.
        berserkBuildup = LeanTween.value(gameObject, ChangeFalloff, defaultFalloffValue, targetFalloffValue, berserkDuration - 0.2f).setEase(rimLightAnimation).uniqueId;
    }

    public void StopBerserkFX(GameObject target, Vector3 scale)
    {
        StopBerserkTrail();

        // While the game runs the scale returns over 0.3 seconds; in any other state it is set at
        // once.
        if (GameStateManager.Instance.State is GameRunningState)
            ScaleObject(target, scale, 0.3f, 0f);
        else
            target.transform.localScale = scale;

        RimLightFadeOut();
        LeanTween.cancel(gameObject, berserkBuildup);
        // Set directly because the cancelled buildup may have stopped part way.
        ChangeFalloff(defaultFalloffValue);

        // RimLightFadeIn cancels the fade out just started, so an active Magnet or Multiplier
        // colour fades in from zero; Magnet wins when both are active.
        if (CharacterController.Instance.HasActive("Magnet"))
        {
            Color color = ((Magnet)CharacterController.Instance.GetAbility("Magnet")).color;
            RimLightFadeIn(color);
        }
        else if (CharacterController.Instance.HasActive("Multiplier"))
        {
            Color color = ((Multiplier)CharacterController.Instance.GetAbility("Multiplier")).color;
            RimLightFadeIn(color);
        }
    }

    public void StartFlyFX()
    {

        // heroInfo is cached here for ShowCharacterParticles, which does nothing until it is set.
        heroInfo = CharacterController.Instance.info;
        Transform socket = heroInfo.wingsSocket;
        // The wings take the socket's transform with a reset local position, rotation and scale.
        wings.transform.parent = socket.transform;
        wings.transform.localPosition = Vector3.zero;
        wings.transform.localRotation = Quaternion.identity;
        wings.transform.localScale = Vector3.one;
        StartWindFX(10f);

        if (heroInfo.showWings)
            fallingFeathers.SetActive(true);

        ChangeFog();
    }

    public void ShowCharacterParticles(CharacterParticlesType type)
    {
        // Returns until StartFlyFX or StopFlyFX has stored the hero info.
        if (heroInfo == null)
            return;

        // Every group is turned off first, so only the group chosen below stays active.
        if (heroInfo.defaultParticles.Length > 0)
        {
            for (int i = 0; i < heroInfo.defaultParticles.Length; i++)
            {
                heroInfo.defaultParticles[i].SetActive(false);
            }
        }

        if (heroInfo.flyingParticles.Length > 0)
        {
            for (int i = 0; i < heroInfo.flyingParticles.Length; i++)
            {
                heroInfo.flyingParticles[i].SetActive(false);
            }
        }

        if (heroInfo.runningParticles.Length > 0)
        {
            for (int i = 0; i < heroInfo.runningParticles.Length; i++)
            {
                heroInfo.runningParticles[i].SetActive(false);
            }
        }

        switch (type)
        {
            case CharacterParticlesType.Default:
                {
                    if (heroInfo.defaultParticles.Length > 0)
                    {
                        for (int i = 0; i < heroInfo.defaultParticles.Length; i++)
                        {
                            heroInfo.defaultParticles[i].SetActive(true);
                        }
                    }
                    break;
                }

            case CharacterParticlesType.Running:
                {
                    if (heroInfo.runningParticles.Length > 0)
                    {
                        for (int i = 0; i < heroInfo.runningParticles.Length; i++)
                        {
                            heroInfo.runningParticles[i].SetActive(true);
                        }
                    }
                    break;
                }
            case CharacterParticlesType.Flying:
                {
                    if (heroInfo.flyingParticles.Length > 0)
                    {
                        for (int i = 0; i < heroInfo.flyingParticles.Length; i++)
                        {
                            heroInfo.flyingParticles[i].SetActive(true);
                        }
                    }
                    break;
                }
        }

    }

    /// <summary>
    /// true shows the flying particles and hides the default ones; false does the reverse. Needs
    /// heroInfo to be set.
    /// </summary>
    private void ShowFlyingParticles(bool value)
    {
        if (heroInfo.defaultParticles.Length > 0)
        {
            for (int i = 0; i < heroInfo.defaultParticles.Length; i++)
            {
                heroInfo.defaultParticles[i].SetActive(!value);
            }
        }

        if (heroInfo.flyingParticles.Length > 0)
        {
            for (int i = 0; i < heroInfo.flyingParticles.Length; i++)
            {
                heroInfo.flyingParticles[i].SetActive(value);
            }
        }
    }

    /// <summary>
    /// Returns wind and wings under this object and tweens the fog back; heroInfo is refreshed so
    /// ShowCharacterParticles works after flight.
    /// </summary>
    public void StopFlyFX()
    {
        StopWindFX();
        wings.transform.parent = transform;
        ResetFog();
        fallingFeathers.SetActive(false);
        heroInfo = CharacterController.Instance.info;
    }

    /// <summary>
    /// Only direct children are faded, each to zero after a 0.1 second delay; cancelling all tweens
    /// on a child also stops any scale or other tween on it.
    /// </summary>
    public void FadeOutFX(GameObject target, float time)
    {
        for (int i = 0; i < target.transform.childCount; i++)
        {
            GameObject child = target.transform.GetChild(i).gameObject;
            LeanTween.cancel(child);
            LeanTween.alpha(child, 0f, time).setEase(LeanTweenType.easeInOutSine).setDelay(0.1f);
        }
    }

    /// <summary>
    /// Same as FadeOutFX but to alphaAmount, with no delay or easing.
    /// </summary>
    public void FadeInFX(GameObject target, float alphaAmount, float time)
    {
        for (int i = 0; i < target.transform.childCount; i++)
        {
            GameObject child = target.transform.GetChild(i).gameObject;
            LeanTween.cancel(child);
            LeanTween.alpha(child, alphaAmount, time);
        }
    }

    public void CoinFlashFX()
    {
        // EventDelegate.Set replaces earlier finish handlers, so repeated flashes don't stack
        // Restore calls.
        TweenScale tween = TweenScale.Begin(coinFlash.gameObject, coinFlashScaleTime, Vector3.one * coinFlashScaleFactor);
        EventDelegate.Set(tween.onFinished, Restore);
    }

    private void Restore()
    {
        TweenScale.Begin(coinFlash.gameObject, restoreTime, Vector3.zero);
    }

    /// <summary>
    /// Always ramps alpha from 0 to 1 over 0.2 seconds, so a fade in starts from transparent.
    /// </summary>
    public void RimLightFadeIn(Color col)
    {
        LeanTween.cancel(gameObject, rimFadeTween);
        rimLightColor = col;
        rimFadeTween = LeanTween.value(gameObject, ChangeAlpha, 0f, 1f, 0.2f).uniqueId;
    }
    public void RimLightFadeOut()
    {
        LeanTween.cancel(gameObject, rimFadeTween);
        Renderer target = info.skinRenderer;
        if (target == null) return;
        // Skips when the rim is already at most 0.01 alpha, because the tween below starts from 1
        // and would flash it fully on.
        if (target.material.color.a <= 0.01f) return;
        rimFadeTween = LeanTween.value(gameObject, ChangeAlpha, 1f, 0f, 0.2f).uniqueId;
    }

    /// <summary>
    /// Cancelling every tween on this object also stops the falloff buildup and any fog tweens,
    /// since those run on gameObject too.
    /// </summary>
    public void ResetPlayerEffects()
    {
        LeanTween.cancel(gameObject);
        ChangeAlpha(0f);
        StopBerserkTrail();
    }

    /// <summary>
    /// Writes rimLightColor with the given alpha into _Color on every hero renderer not tagged
    /// immuneToAlphaTag; nothing happens in the main menu.
    /// </summary>
    public void ChangeAlpha(float value)
    {
        if (GameStateManager.Instance.State is MainMenuState)
            return;

        Renderer[] characterRenderers = info.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            if (!characterRenderers[i].tag.Equals(immuneToAlphaTag))
                characterRenderers[i].material.SetColor("_Color", new Color(rimLightColor.r, rimLightColor.g, rimLightColor.b, value));
        }
    }

    public void ChangeFalloff(float value)
    {
        // A value of 0 is ignored, as is any call in the main menu.
        if (GameStateManager.Instance.State is MainMenuState || value == 0) return;

        Renderer[] characterRenderers = info.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < characterRenderers.Length; i++)
        {
            characterRenderers[i].material.SetFloat("_Falloff", value);
        }
    }

    public void ScaleObject(GameObject target, Vector3 scale, float speed, float delay)
    {
        if (target != null)
        {
            LeanTween.cancel(target, berserkTweenId);
            berserkTweenId = LeanTween.scale(target, scale, speed).setDelay(delay).id;
        }
    }

    /// <summary>
    /// Both fog distances move in over 2 seconds from the baseline stored in Start.
    /// </summary>
    private void ChangeFog()
    {
        fogChanged = true;
        LeanTween.value(gameObject, TweenRenderParam1, nearFog, nearFog - nearFogIncreaseAmount, 2f).setEase(LeanTweenType.easeInOutQuad);
        LeanTween.value(gameObject, TweenRenderParam2, farFog, farFog - farFogIncreaseAmount, 2f).setEase(LeanTweenType.easeInOutQuad);
    }

    /// <summary>
    /// Runs only after ChangeFog, tweening from the shifted distances back to the baseline.
    /// </summary>
    private void ResetFog()
    {
        if (fogChanged)
        {
            fogChanged = false;
            LeanTween.value(gameObject, TweenRenderParam1, nearFog - nearFogIncreaseAmount, nearFog, 2f).setEase(LeanTweenType.easeInOutQuad);
            LeanTween.value(gameObject, TweenRenderParam2, farFog - farFogIncreaseAmount, farFog, 2f).setEase(LeanTweenType.easeInOutQuad);
        }
    }

    private void TweenRenderParam1(float newValue)
    {
        RenderSettings.fogStartDistance = newValue;
    }
    private void TweenRenderParam2(float newValue)
    {
        RenderSettings.fogEndDistance = newValue;
    }

    public void ShowWeaponTrail()
    {
        info.AttackTrail.Activate();
    }

    /// <summary>
    /// Must be called before effects that read info, animationInfo or heroAnimation.
    /// </summary>
    public void SetHero(GameObject newHero)
    {
        info = newHero.GetComponent<FXInfo>();
        animationInfo = newHero.GetComponent<AnimationInfo>();
        heroAnimation = newHero.GetComponent<Animation>();
    }

    public void PlayDestroyFX(ObjectMaterial.ParticleTypes particleType, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        if (particleType != ObjectMaterial.ParticleTypes.Unknown)
        {
            // The enum name is used as the pool name.
            PlayFX(particleType.ToString(), position, rotation, parent);
        }
    }

    public void PlayFX(string poolName, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        // Pools are found by the stable hash of the name; a missing pool is ignored.
        GameObjectPool pool = GameObjectPool.GetPool(poolName.StableHashCode());
        if (pool != null)
        {
            GameObjectPool.GetPool(poolName.StableHashCode()).GetInstance(position, rotation, parent);
        }
    }
}
