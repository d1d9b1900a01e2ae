/*
 * Runs the in-game HUD: the power-up countdown clocks, the shared power-up cooldown, the tilt
 * hint, and a score competition against leaderboard players. Awake stores the instance and the
 * character controller in static fields, so the static clock helpers only work after an
 * HUDController has awoken. Each helper looks up the CountdownClock or CooldownClock on the
 * matching power transform. On enable, score comparison stays off until the Facebook manager
 * reports loaded scores; after that, FixedUpdate compares the running score on every physics step.
 * OnDisable removes the same two handlers that OnEnable adds.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDController : MonoBehaviour 
{
    public static HUDController instance;

    public UILabel multiplierLabel;

    public UILabel tiltHintLabel;
    public UISprite tiltHintSprite;
    public GameObject tiltHintHolder;

    public Transform powerMagnet;
    public Transform powerShield;
    public Transform powerFly;

    public Transform powerMultiplier;

    public Transform powerUpCooldown;

    public ScoreCompetition scoreCompetition;

    private bool enableScoreCompetition;
    private ForwardMovement forwardMovement;

    private FacebookManager facebookManager;

    private CharacterController charContr;
    
    /// <summary>
    /// Static copy for ResetAllAbilities, which has no instance to read from.
    /// </summary>
    private static CharacterController _charContr;
    
    void Awake()
    {
        instance = this;
        
        forwardMovement = ForwardMovement.Instance;
        facebookManager = SocialManager.Instance.facebookManager;

        charContr = CharacterController.Instance;
        _charContr = charContr;
    }

    void OnEnable()
    {
        ResetAllAbilities();

        enableScoreCompetition = false;
        scoreCompetition.EnableScoreCompetition(enableScoreCompetition);

        facebookManager.OnLoadedScoresProfiles += scoreCompetition.LoadData;
        facebookManager.OnLoadedScoresProfiles += EnableScoreCompetition;

        
         // A leaderboard refresh is requested only for a logged-in player, and its loaded scores
         // flow into the two handlers added above.
         if (facebookManager.IsLoggedIn())
         {
        	facebookManager.RefreshLeaderboard();
         }
    }

    void OnDisable()
    {
        facebookManager.OnLoadedScoresProfiles -= scoreCompetition.LoadData;
        facebookManager.OnLoadedScoresProfiles -= EnableScoreCompetition;
    }

    void FixedUpdate()
    {
        if (enableScoreCompetition)
        {
            scoreCompetition.CheckForBetterPlayer(forwardMovement.Score);
        }
    }
    
    void EnableScoreCompetition(List<LeaderboardProfile> scorers)
    {
        enableScoreCompetition = true;
        scoreCompetition.EnableScoreCompetition(enableScoreCompetition);
    }

    /// <summary>
    /// Resets only the clocks whose ability is not active on the character, so an ability still
    /// running, such as Wings, keeps its countdown when the HUD is re-enabled. Berserk controls the
    /// shield clock.
    /// </summary>
    public static void ResetAllAbilities()
    {
        if (!_charContr.HasActive("Wings"))
        {
            ResetFlyClock();
        }
        
        if (!_charContr.HasActive("Berserk"))
        {
            ResetShieldClock();
        }
        
        if (!_charContr.HasActive("Magnet"))
        {
            ResetMagnetClock();
        }
        
        if (!_charContr.HasActive("Multiplier"))
        {
            ResetMultiplierClock();
        }
    }

    public static void PauseAbilities()
    {
        PauseFlyClock();
        PauseMagnetClock();
        PauseMultiplierClock();
        PauseShieldClock();
    }
    
    /// <summary>
    /// Unlike PauseAbilities, this does nothing when no HUD has awoken yet.
    /// </summary>
    public static void UnpauseAbilities()
    {
        if (instance != null)
        {
            UnpauseFlyClock();
            UnpauseMagnetClock();
            UnpauseMultiplierClock();
            UnpauseShieldClock();
        }
    }

    /// <summary>
    /// Resets all four power-up clocks whatever the character state; the cooldown clock is left as
    /// it is.
    /// </summary>
    public static void StopAllAbilities()
    {
        ResetMultiplierClock();
        ResetMagnetClock();
        ResetShieldClock();
        ResetFlyClock();
    }

    public static void PauseMagnetClock()
    {
        instance.powerMagnet.GetComponent<CountdownClock>().PausePanel();
    }
    public static void UnpauseMagnetClock()
    {
        instance.powerMagnet.GetComponent<CountdownClock>().UnpausePanel();
    }
    public static void PauseMultiplierClock()
    {
        instance.powerMultiplier.GetComponent<CountdownClock>().PausePanel();
    }
    public static void UnpauseMultiplierClock()
    {
        instance.powerMultiplier.GetComponent<CountdownClock>().UnpausePanel();
    }
    public static void PauseShieldClock()
    {
        instance.powerShield.GetComponent<CountdownClock>().PausePanel();
    }
    public static void UnpauseShieldClock()
    {
        instance.powerShield.GetComponent<CountdownClock>().UnpausePanel();
    }
    public static void PauseFlyClock()
    {
        instance.powerFly.GetComponent<CountdownClock>().PausePanel();
    }
    public static void UnpauseFlyClock()
    {
        instance.powerFly.GetComponent<CountdownClock>().UnpausePanel();
    }

    /// <summary>
    /// Resetting before Trigger restarts the countdown at the full time even if the clock was
    /// partway through; every Trigger helper below follows the same pattern.
    /// </summary>
    public static void TriggerFlyClock(float time)
    {
        instance.powerFly.GetComponent<CountdownClock>().Reset();
        instance.powerFly.GetComponent<CountdownClock>().Trigger(time);
    }
    public static void ResetFlyClock()
    {
        instance.powerFly.GetComponent<CountdownClock>().Reset();
    }
    public static void TriggerShieldClock(float time)
    {
        instance.powerShield.GetComponent<CountdownClock>().Reset();
        instance.powerShield.GetComponent<CountdownClock>().Trigger(time);
    }
    public static void ResetShieldClock()
    {
        instance.powerShield.GetComponent<CountdownClock>().Reset();
    }
    public static void TriggerMagnetClock(float time)
    {
        instance.powerMagnet.GetComponent<CountdownClock> ().Reset();
        instance.powerMagnet.GetComponent<CountdownClock>().Trigger(time);
    }
    public static void ResetMagnetClock()
    {
        instance.powerMagnet.GetComponent<CountdownClock> ().Reset();
    }
    public static void TriggerMultiplierClock(float time, int icon)
    {
        instance.powerMultiplier.GetComponent<CountdownClock>().Reset();
        instance.powerMultiplier.GetComponent<CountdownClock>().Trigger(time);
    }
    public static void ResetMultiplierClock()
    {
        instance.powerMultiplier.GetComponent<CountdownClock>().Reset();
    }
    /// <summary>
    /// Resets only the clocks whose objects are themselves active, includes the cooldown clock, and
    /// hides the tilt hint. Does nothing when no HUD has awoken.
    /// </summary>
    public static void Reset()
    {
        if (instance != null)
        {
            if (instance.powerFly.gameObject.activeSelf)
            {
                instance.powerFly.GetComponent<CountdownClock>().Reset();
            }
            
            if (instance.powerShield.gameObject.activeSelf)
            {
                instance.powerShield.GetComponent<CountdownClock>().Reset();
            }
            
            if (instance.powerMagnet.gameObject.activeSelf)
            {
                instance.powerMagnet.GetComponent<CountdownClock>().Reset();
            }
            
            if (instance.powerMultiplier.gameObject.activeSelf)
            {
                instance.powerMultiplier.GetComponent<CountdownClock>().Reset();
            }
            
            if (instance.powerUpCooldown.gameObject.activeSelf)
            {
                instance.powerUpCooldown.GetComponent<CooldownClock>().Reset();
            }
            
            instance.DisableHintSprite();
        }
    }

    public static void TriggerPowerUpCooldown(float time)
    {
        instance.powerUpCooldown.GetComponent<CooldownClock>().Reset();
        instance.powerUpCooldown.GetComponent<CooldownClock>().Trigger(time);
    }

    /// <summary>
    /// Cuts the shield short by retriggering its countdown with 0.1 seconds left, without the Reset
    /// the other triggers use.
    /// </summary>
    public static void EndShieldOnCollision()
    {
        instance.powerShield.GetComponent<CountdownClock>().Trigger(0.1f);
    }
    
    /// <summary>
    /// Sprite alpha captured at the start of ShowTiltHint, used as the fade-in target and the
    /// fade-out starting point.
    /// </summary>
    float initialSpriteAlpha;

    public void ShowTiltHint(float time)
    {
        NGUITools.SetActive(tiltHintHolder, true);
        initialSpriteAlpha = tiltHintSprite.alpha;
        tiltHintSprite.alpha = 0f;
        tiltHintLabel.alpha = 0f;
        // The label follows the sprite at 1.2 times its alpha, so a sprite alpha of 0.75 gives the
        // label 0.9, the same values DisableHintSprite restores.
        LeanTween.value(tiltHintSprite.gameObject, x => {
            tiltHintSprite.alpha = x;
            tiltHintLabel.alpha = x * 1.2f;
        }, 0f, initialSpriteAlpha, 0.5f).setEase(LeanTweenType.easeOutCubic);
        // The fade-out is delayed so that it ends at time. For time 3, the fade-in runs from 0 to
        // 0.5 s and the fade-out from 2.5 to 3 s, then the holder is hidden.
        LeanTween.value(tiltHintSprite.gameObject, x => {
            tiltHintSprite.alpha = x;
            tiltHintLabel.alpha = x * 1.2f;
        }, initialSpriteAlpha, 0f, 0.5f)
            .setEase(LeanTweenType.easeOutCubic)
            .setDelay(time - 0.5f).setOnComplete(DisableHintSprite);
    }

    /// <summary>
    /// Restores fixed alphas rather than the captured one, so the next ShowTiltHint captures 0.75
    /// again.
    /// </summary>
    void DisableHintSprite()
    {
        tiltHintSprite.alpha = 0.75f;
        tiltHintLabel.alpha = 0.9f;
        NGUITools.SetActive(tiltHintHolder, false);
    }
}
