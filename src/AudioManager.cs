/*
 * Plays all game audio from one scene-wide instance: run music, menu themes, one-shot effects,
 * looped effects and hero voice lines, each on its own AudioSource layer. Layer volumes come from
 * the stored MusicVolume and EffectsVolume stats, scaled by fixed constants and inspector
 * modifiers. Music fades run through LeanTween value tweens, and their ids are kept so later fades
 * can cancel them. During a run, StartTracks launches ManageTracks, which checks the difficulty
 * once per measureTime and crossfades the instrument layers when it changes. Hero sounds read the
 * HeroInfo given to SetHero, so SetHero must run before any of them.
 */
using Beebyte.Obfuscator;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Skip] public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// LeanTween value tweens for the music fades are attached to this object.
    /// </summary>
    public GameObject soundTweenTarget;

    private const float MAGNITUDE_EFFECTS = 0.8f;
    private const float MAGNITUDE_SOULGEMS = 0.3f;
    private const float MAGNITUDE_MUSIC = 0.5f;
    private const float MAGNITUDE_LOOPEDEFFECTS = 0.6f;
    /// <summary>
    /// Chance, out of 1, that a hero attack also plays a shout line while the voice layer is idle.
    /// </summary>
    private const float CHANCE_ATTACKSHOUTSOUND = 0.2f;
    private const float COOLDOWN_PITCHRESET = 1f;

    /// <summary>
    /// Multipliers read only in LoadSoundSettings, so a change here takes effect on its next call.
    /// </summary>
    public float voiceVolumeModifier = 1.35f;
    public float effectsVolumeModifier = .7f;
    public float announcerVolumeModifier = .7f;
    public float musicVolumeModifier = .7f;

    /// <summary>
    /// Seconds per music step: the wait between difficulty checks, the instrument crossfade length
    /// and the basis of the drum realignment sample.
    /// </summary>
    public float measureTime = 6.2f;

    /// <summary>
    /// Mute after Awake and after StopTracks outside the menu; Run while run tracks play; Menu
    /// while a main theme is up; None once a theme is stopped or ducked, which lets FadeInMainTheme
    /// start it again.
    /// </summary>
    [Skip]
    public enum AudioState
    {
        Mute,
        Menu,
        Run,
        None
    }

    /// <summary>
    /// Set in Awake; if several components awake, the last one wins.
    /// </summary>
    public static AudioManager instance;

    private AudioState state;

    [HeaderAttribute("           AUDIO SOURCES")]
    public AudioSource effectsLayer;
    public AudioSource characterLinesLayer;
    public AudioSource characterSoundsLayer;

    /// <summary>
    /// Index 0 of instrumentsLayer is the audible instrument layer and index 1 the silent spare;
    /// SwitchTracks swaps them after each crossfade, and both indices are read, so the array needs
    /// two sources.
    /// </summary>
    public AudioSource drumsLayer;
    public AudioSource[] instrumentsLayer;

    /// <summary>
    /// Main themes rotate over these layers; ambientLayerIndex marks the audible one.
    /// </summary>
    public AudioSource[] ambientLayers;
    public AudioSource announcer;
    private int ambientLayerIndex;

    /// <summary>
    /// One source per looping clip, added on this GameObject on first play and destroyed on stop;
    /// playing the same clip again reuses its source.
    /// </summary>
    public Dictionary<AudioClip, AudioSource> loopedEffects;

    [HeaderAttribute("           MUSIC TRACKS")]
    public AudioClip[] drumsTracks;
    public AudioClip[] instrumentsTracks;
    public AudioClip drumTransitionTrack;
    private int currentTrackIndex;

    [HeaderAttribute("           AMBIENT CLIPS")]
    public AudioClip[] ambientsEasy;
    public AudioClip[] ambientsMedium;
    public AudioClip[] ambientsHard;
    public AudioClip[] mainThemes;
    private AudioClip[][] ambients;

    [HeaderAttribute("           UI SOUNDS")]
    public AudioClip delayNumber;
    public AudioClip changeUITab;
    public AudioClip openUIScreen;
    public AudioClip buttonPress;
    public AudioClip expandShopItem;
    public AudioClip clickingBuy;
    public AudioClip highScore;
    public AudioClip showChestEffect;
    public AudioClip openChestEffect;
    public AudioClip chestOpenLoopEffect;
    public AudioClip showNotification;
    public AudioClip upgradeEffect;
    public AudioClip unlockItem;
    public AudioClip errorSound;
    public AudioClip scoreCounting;
    public AudioClip scoreCountingEnd;
    public AudioClip missionComplete;
    public AudioClip gearSelect;

    [HeaderAttribute("           GENERAL SOUNDS")]
    public AudioClip ambientMusic;
    public AudioClip grindStoneEffect;
    public AudioClip doubleKill;
    public AudioClip tripleKill;
    public AudioClip ultraKill;
    public AudioClip killingSpree;
    public AudioClip thunderSound;
    public AudioClip sideStep;
    public AudioClip wingStrafeSound;
    public AudioClip deathBell;
    public AudioClip explosion;
    public AudioClip[] ultimateExplosions;
    public AudioClip bodyFall;
    public AudioClip trapTrigger;
    public AudioClip[] soulgemsSounds;
    public AudioClip genericEnemyDeath;
    /// <summary>
    /// Hero clips set by SetHero; voice, jump, wound and berserk methods read it without a null
    /// check.
    /// </summary>
    private HeroInfo info;

    [HeaderAttribute("           POWERUP SOUNDS")]
    public AudioClip berserkStartSound;
    public AudioClip berserkActiveSound;
    public AudioClip berserkSlamSound;
    public AudioClip berserkEndSound;
    public AudioClip magnetStartSound;
    public AudioClip magnetActiveSound;
    public AudioClip magnetEndSound;
    public AudioClip multiplierStartSound;
    public AudioClip multiplierActiveSound;
    public AudioClip multiplierEndSound;
    public AudioClip wingsStartSound;
    public AudioClip wingsActiveSound;
    public AudioClip wingsEndSound;
    public AudioClip hornSound;

    [HeaderAttribute("           FILTERS")]
    public AudioLowPassFilter lowPassFilter;
    public AudioReverbFilter reverbFilter;

    /// <summary>
    /// Extra sources made per greeting, oldest first; each is removed and destroyed once it
    /// finishes.
    /// </summary>
    List<AudioSource> characterGreetingsLayers;
    /// <summary>
    /// Music layers that PauseAllSounds and StopAllSounds leave playing.
    /// </summary>
    List<AudioSource> ignoreLayers;

    /// <summary>
    /// Target volume for all music fades, set by LoadSoundSettings.
    /// </summary>
    float musicVolume;
    /// <summary>
    /// Sources paused by the last PauseAllSounds, cleared by ResumeAllSounds.
    /// </summary>
    AudioSource[] audioSources;
    /// <summary>
    /// Tween ids kept only so a later fade or StopTracks can cancel the running one.
    /// </summary>
    int fadeInTween, fadeOutTween, fadeInTracksTween;

    private void Awake()
    {
        instance = this;
        // LoadSoundSettings reads only inspector-assigned sources, so it can run before the lists
        // below exist.
        LoadSoundSettings();

        loopedEffects = new Dictionary<AudioClip, AudioSource>(4);
        characterGreetingsLayers = new List<AudioSource>();

        ignoreLayers = new List<AudioSource>();
        ignoreLayers.AddRange(instrumentsLayer);
        ignoreLayers.Add(drumsLayer);

        ambients = new AudioClip[2][];
        ambients[0] = ambientsEasy;
        ambients[1] = ambientsMedium;

        state = AudioState.Mute;
    }

    /// <summary>
    /// Without reset this does nothing while already in Run; with reset it rewinds both instrument
    /// layers and the drums to sample 0 before choosing tracks. A fadeInTime of 0 puts the drums
    /// and the audible instrument layer straight at musicVolume; otherwise both rise from 0 over
    /// fadeInTime seconds.
    /// </summary>
    public void StartTracks(bool reset = false, float fadeInTime = 0f)
    {
        if (state== AudioState.Run && !reset)
        {
            return;
        }
        state = AudioState.Run;
        if (reset)
        {
            instrumentsLayer[0].timeSamples = 0;
            instrumentsLayer[1].timeSamples = 0;
            drumsLayer.timeSamples = 0;
        }

        currentTrackIndex = DifficultyManager.instance.CurrentDifficulty == Difficulty.Easy ? 0 : 1;

        if (fadeInTime == 0)
        {
            drumsLayer.volume = musicVolume;
            instrumentsLayer[0].volume = musicVolume;
        }
        else
        {
            drumsLayer.volume = 0;
            instrumentsLayer[0].volume = 0;

            // The id is kept so StopTracks and SwitchTracks can cancel this fade.
            fadeInTracksTween = LeanTween.value(soundTweenTarget, (v) =>
            {
                drumsLayer.volume = v;
                instrumentsLayer[0].volume = v;
            }, 0f, musicVolume, fadeInTime).uniqueId;
        }
        // The spare stays silent until SwitchTracks fades it in.
        instrumentsLayer[1].volume = 0;

        drumsLayer.clip = drumsTracks[currentTrackIndex];
        drumsLayer.Play();

        instrumentsLayer[0].clip = instrumentsTracks[currentTrackIndex];
        instrumentsLayer[0].Play();

        // Started by name so StopTracks can stop it by the same string. A reset call stops the
        // running ManageTracks first, so only one follows the difficulty.
        StopCoroutine("ManageTracks");
        StartCoroutine("ManageTracks");
    }

    /// <summary>
    /// State drops to Mute only when not in Menu, so a theme that is already up stays recorded as
    /// playing.
    /// </summary>
    public void StopTracks()
    {
        LeanTween.cancel(gameObject, fadeInTracksTween);
        if (state!= AudioState.Menu)
        {
            state = AudioState.Mute;
        }
        drumsLayer.Stop();

        instrumentsLayer[0].Stop();
        instrumentsLayer[1].Stop();

        StopCoroutine("ManageTracks");
        StopCoroutine("CrossFadeAmbientLayers");
    }

    /// <summary>
    /// When the difficulty differs from the last check, the drums jump to the start of the
    /// transition track and the instruments crossfade to the new track; on the next check without a
    /// further change, the drums switch to the new drum track, aligned to the instruments. Another
    /// change in that window restarts the transition.
    /// </summary>
    IEnumerator ManageTracks()
    {
        
        Difficulty currentDif = DifficultyManager.instance.CurrentDifficulty;
        Difficulty lastDif = DifficultyManager.instance.CurrentDifficulty;
        bool changeDrums = false;
        while (true)
        {
            currentDif = DifficultyManager.instance.CurrentDifficulty;

            if (currentDif != lastDif)
            {
                drumsLayer.Stop();
                drumsLayer.clip = drumTransitionTrack;
                drumsLayer.timeSamples = 0;
                drumsLayer.Play();

                currentTrackIndex = DifficultyManager.instance.CurrentDifficulty == Difficulty.Easy ? 0 : 1;
                SwitchTracks();
                changeDrums = true;
            }
            else if (changeDrums)
            {
                drumsLayer.clip = drumsTracks[currentTrackIndex];
                // The new instrument layer jumps to 44100 × measureTime samples: 44100 × 6.2 =
                // 273420 with the default measureTime.
                instrumentsLayer[0].timeSamples = (int)(44100 * measureTime);
                int beatSamples = 33075;
                // Distance up to the next multiple of beatSamples: 273420 % 33075 = 8820, so
                // offset = 24255.
                int offset = beatSamples - instrumentsLayer[0].timeSamples % beatSamples;
                // Rounds up to that multiple, wraps at the instrument clip length, then steps back
                // by offset: 273420 + 24255 = 297675, and 297675 − 24255 = 273420, so the drums
                // start at the instruments' sample when the clip is longer than 297675 samples.
                drumsLayer.timeSamples = (instrumentsLayer[0].timeSamples + offset) % instrumentsLayer[0].clip.samples;
                drumsLayer.timeSamples -= offset;
                drumsLayer.Play();
                changeDrums = false;
            }
            lastDif = currentDif;
            yield return new WaitForSeconds(measureTime);
        }
    }

    /// <summary>
    /// Loads the difficulty's clip on the spare layer, crossfades it in and the audible layer out
    /// over measureTime, then swaps the slots so index 0 again names the audible layer. The start
    /// fade is cancelled first so it cannot fight the crossfade over these volumes.
    /// </summary>
    void SwitchTracks()
    {
        LeanTween.cancel(gameObject, fadeInTracksTween);
        instrumentsLayer[1].clip = instrumentsTracks[currentTrackIndex];
        CrossFadeLayers(instrumentsLayer[1], instrumentsLayer[0], measureTime);

        var swap = instrumentsLayer[0];
        instrumentsLayer[0] = instrumentsLayer[1];
        instrumentsLayer[1] = swap;
    }

    /// <summary>
    /// Stats are on a 0 to 100 scale. At MusicVolume 100, musicVolume = 100 × 0.7 × 0.5 / 100 =
    /// 0.35; at EffectsVolume 100 the voice layer gets 0.8 × 1.35 = 1.08 and the announcer,
    /// character sound and effects layers 0.8 × 0.7 = 0.56. Ambient layers other than the current
    /// one go to 0, and only instrument layer 0 is set, so the spare stays silent.
    /// </summary>
    void LoadSoundSettings()
    {
        musicVolume = StatsManager.GetStat("MusicVolume") * musicVolumeModifier * MAGNITUDE_MUSIC / 100f;
        float effectsVolume = StatsManager.GetStat("EffectsVolume") / 100f;

        for (int i = 0; i < ambientLayers.Length; i++)
        {
            ambientLayers[i].volume = 0f;
        }
        ambientLayers[ambientLayerIndex].volume = musicVolume;
        instrumentsLayer[0].volume = musicVolume;
        drumsLayer.volume = musicVolume;
        characterLinesLayer.volume = effectsVolume * MAGNITUDE_EFFECTS * voiceVolumeModifier;
        announcer.volume = effectsVolume * MAGNITUDE_EFFECTS * announcerVolumeModifier;
        characterSoundsLayer.volume = effectsVolume * MAGNITUDE_EFFECTS * effectsVolumeModifier;
        effectsLayer.volume = effectsVolume * MAGNITUDE_EFFECTS * effectsVolumeModifier;
    }

    #region easy

    /// <summary>
    /// Takes 0 to 1 and stores it truncated on the 0 to 100 scale, so 0.555 stores 55, then
    /// reapplies every layer volume.
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        StatsManager.SetStat("MusicVolume", (int)(volume * 100f), false);
        LoadSoundSettings();
    }

    /// <summary>
    /// Returns the stored 0 to 100 value, not the 0 to 1 value SetMusicVolume takes: after
    /// SetMusicVolume(0.5) it returns 50.
    /// </summary>
    public float GetMusicVolume()
    {
        return StatsManager.GetStat("MusicVolume");
    }

    /// <summary>
    /// Looped effects already playing keep their volume, since LoadSoundSettings does not touch
    /// loopedEffects.
    /// </summary>
    public void SetEffectsVolume(float volume)
    {
        StatsManager.SetStat("EffectsVolume", (int)(volume * 100f), false);
        LoadSoundSettings();
    }

    public float GetEffectsVolume()
    {
        return StatsManager.GetStat("EffectsVolume");
    }

    public void SetHero(GameObject newHero)
    {
        info = newHero.GetComponent<HeroInfo>();
    }

    public void PlayAnnouncer(AudioClip clip)
    {
        effectsLayer.PlayOneShot(clip, 1.3f);
    }

    /// <summary>
    /// One-shots on the shared effects layer overlap freely; volumeScale multiplies the layer
    /// volume.
    /// </summary>
    public void PlayEffect(AudioClip clip, float volumeScale = 1f)
    {
        effectsLayer.PlayOneShot(clip, volumeScale);
    }

    /// <summary>
    /// Coroutine; PlayJump uses it to play the land sound after a delay.
    /// </summary>
    IEnumerator PlayEffectDealayed(AudioClip clip, float delay, float volumeScale = 1f)
    {
        yield return new WaitForSeconds(delay);
        effectsLayer.PlayOneShot(clip, volumeScale);
    }

    public void PlayUIEffect(AudioClip clip)
    {
        effectsLayer.PlayOneShot(clip);
    }

    /// <summary>
    /// The clip is dropped, not queued, while a character sound plays or when it is null.
    /// </summary>
    void PlayCharacterSound(AudioClip clip)
    {
        if (!characterSoundsLayer.isPlaying && clip != null)
        {
            characterSoundsLayer.clip = clip;
            characterSoundsLayer.Play();
        }
    }

    /// <summary>
    /// Plays only when no voice line is playing, and cuts the oldest greeting first so the line is
    /// not heard over it.
    /// </summary>
    void PlayCharacterLine(AudioClip[] clips)
    {
        if (!characterLinesLayer.isPlaying)
        {
            if (characterGreetingsLayers.Count > 0 && characterGreetingsLayers[0].isPlaying)
            {
                characterGreetingsLayers[0].Stop();
            }

            PlayRandomSound(characterLinesLayer, clips);
        }
    }

    /// <summary>
    /// Unlike the array form, this leaves greetings playing.
    /// </summary>
    void PlayCharacterLine(AudioClip clip)
    {
        if (!characterLinesLayer.isPlaying)
        {
            characterLinesLayer.clip = clip;
            characterLinesLayer.Play();
        }
    }

    /// <summary>
    /// Checks every half second until the source finishes, then drops it from the greeting list and
    /// destroys it.
    /// </summary>
    IEnumerator AutodestroyAudioSource(AudioSource source)
    {
        while (source.isPlaying)
        {
            yield return new WaitForSeconds(.5f);
        }

        characterGreetingsLayers.Remove(source);
        Destroy(source);
    }

    /// <summary>
    /// Each greeting gets its own source on the voice layer's GameObject, so greetings can overlap;
    /// the new one plays at the voice volume and turns every earlier one still alive to a third of
    /// it, e.g. 0.6 leaves them at 0.2.
    /// </summary>
    void PlayGreetingLine(AudioClip clip)
    {
        if (characterLinesLayer.isPlaying)
        {
            return;
        }

        AudioSource greetings = characterLinesLayer.gameObject.AddComponent<AudioSource>();
        greetings.volume = characterLinesLayer.volume;
        greetings.clip = clip;

        for (int i = 0; i < characterGreetingsLayers.Count; i++)
        {
            characterGreetingsLayers[i].volume = greetings.volume / 3;
        }

        characterGreetingsLayers.Add(greetings);
        greetings.Play();

        StartCoroutine(AutodestroyAudioSource(greetings));
    }

    /// <summary>
    /// The clip's source is made on first use and reused after; either way it restarts from the
    /// beginning with the new settings. Volume is EffectsVolume × 0.6 × volumeModifier / 100, e.g.
    /// 100 × 0.6 × 1.5 / 100 = 0.9. ignoreFilters bypasses both source and listener effects. The
    /// clip is the dictionary key, so it must not be null.
    /// </summary>
    public void PlayLoopedEffect(AudioClip clip, float pitchModifier = 1f, float volumeModifier = 1f, bool ignoreFilters = false)
    {
        AudioSource source = null;
        if (loopedEffects.ContainsKey(clip))
        {
            source = loopedEffects[clip];
        }
        else
        {
            source = gameObject.AddComponent<AudioSource>();
            loopedEffects.Add(clip, source);
        }
        source.bypassEffects = ignoreFilters;
        source.bypassListenerEffects = ignoreFilters;
        source.playOnAwake = false;
        source.Stop();
        source.clip = clip;
        source.loop = true;
        source.volume = StatsManager.GetStat("EffectsVolume") * MAGNITUDE_LOOPEDEFFECTS * volumeModifier / 100f;
        source.pitch = pitchModifier;
        source.Play();
    }

    /// <summary>
    /// Destroying the source means the next PlayLoopedEffect for this clip adds a fresh one;
    /// unknown clips are ignored.
    /// </summary>
    public void StopLoopedEffect(AudioClip clip)
    {
        if (loopedEffects.ContainsKey(clip))
        {
            Destroy(loopedEffects[clip]);
            loopedEffects.Remove(clip);
        }
    }

    /// <summary>
    /// The source keeps its position; ResumeLoopedEffect plays it again only when it is not already
    /// playing.
    /// </summary>
    void PauseLoopedEffect(AudioClip clip)
    {
        if (loopedEffects.ContainsKey(clip))
        {
            loopedEffects[clip].Pause();
        }
    }

    void ResumeLoopedEffect(AudioClip clip)
    {
        if (loopedEffects.ContainsKey(clip) && !loopedEffects[clip].isPlaying)
        {
            loopedEffects[clip].Play();
        }
    }

    /// <summary>
    /// An empty array plays nothing; the int form of Random.Range excludes the upper bound, so
    /// every index from 0 to Length − 1 can come up.
    /// </summary>
    void PlayRandomSound(AudioSource source, AudioClip[] soundArray)
    {
        if (soundArray.Length == 0)
        {
            return;
        }
        int randomSoundIndex = UnityEngine.Random.Range(0, soundArray.Length);
        source.clip = soundArray[randomSoundIndex];
        source.Play();
    }

    /// <summary>
    /// Returns null for an empty array, otherwise one element picked uniformly.
    /// </summary>
    AudioClip GetRandomSound(AudioClip[] soundArray)
    {
        if (soundArray.Length == 0)
        {
            return null;
        }
        int randomSoundIndex = UnityEngine.Random.Range(0, soundArray.Length);
        return soundArray[randomSoundIndex];
    }

    /// <summary>
    /// Plays each clip to its end, checking once per frame, then waits delay seconds before the
    /// next.
    /// </summary>
    public IEnumerator PlayQueued(float delay, AudioSource source, params AudioClip[] clips)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            source.clip = clips[i];
            source.Play();
            while (source.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(delay);
        }
        yield return null;
    }

    /// <summary>
    /// Pauses each playing source among active objects except the music layers and remembers them;
    /// a second call before resuming replaces that set.
    /// </summary>
    public void PauseAllSounds()
    {
        AudioSource[] allAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        List<AudioSource> playingSounds = new List<AudioSource>();
        for (int i = 0; i < allAudios.Length; i++)
        {
            if (allAudios[i].isPlaying && !ignoreLayers.Contains(allAudios[i]))
            {
                allAudios[i].Pause();
                playingSounds.Add(allAudios[i]);
            }
        }
        audioSources = playingSounds.ToArray();
    }

    /// <summary>
    /// Stopped sources are not stored in audioSources, so ResumeAllSounds does not restart them.
    /// </summary>
    public void StopAllSounds()
    {
        AudioSource[] allAudios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        List<AudioSource> playingSounds = new List<AudioSource>();

        for (int i = 0; i < allAudios.Length; i++)
        {
            if (allAudios[i].isPlaying && !ignoreLayers.Contains(allAudios[i]))
            {
                allAudios[i].Stop();
                playingSounds.Add(allAudios[i]);
            }
        }
    }

    /// <summary>
    /// Skips sources that compare equal to null, which includes destroyed ones, then clears the set
    /// so a second call does nothing.
    /// </summary>
    public void ResumeAllSounds()
    {
        if (audioSources == null)
        {
            return;
        }
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i] != null)
            {
                audioSources[i].Play();
            }
        }
        audioSources = null;
    }

    public void PlayMissionComplete()
    {
        PlayEffect(missionComplete, 1);
    }

    public void PlayGearSelect()
    {
        PlayEffect(gearSelect, .4f);
    }

    public void PlayDelayNumber()
    {
        PlayEffect(delayNumber, 1.5f);
    }

    public void PlayOpenScreen()
    {
        PlayEffect(openUIScreen, 1);
    }

    public void PlaySwitchTab()
    {
        PlayEffect(changeUITab, 1);
    }

    public void PlayShopitemExpand()
    {
        PlayEffect(expandShopItem, 1);
    }

    public void PlayShopitemBuy()
    {
        PlayEffect(clickingBuy);
    }

    public void PlayUpgradeBuy()
    {
        if (upgradeEffect != null)
        {
            PlayEffect(upgradeEffect, 1);
        }
    }

    public void PlayChestShow()
    {
        PlayEffect(showChestEffect, 1.3f);
    }

    public void PlayNotification()
    {
        PlayEffect(showNotification);
    }

    /// <summary>
    /// Ducks the theme out over 0.2 seconds, plays the jingle, and after 3 seconds fades a theme
    /// back in over 0.8 seconds.
    /// </summary>
    public void PlayUnlockItem()
    {
        StopMainTheme(.2f);
        PlayEffect(unlockItem, .4f);
        StartCoroutine(FadeMainThemeDelayed(3f, .8f));
    }
    /// <summary>
    /// State becomes None at once so the Menu guard in FadeInMainTheme lets the theme restart; the
    /// restart is skipped if the game has since entered its intro or running state.
    /// </summary>
    IEnumerator FadeMainThemeDelayed(float delay, float fadeInTime)
    {
        state = AudioState.None;
        yield return new WaitForSeconds(delay);
        if (!(GameStateManager.Instance.State is GameIntroState || GameStateManager.Instance.State is GameRunningState))
        {
            FadeInMainTheme(fadeInTime);
        }
    }

    public void PlayErrorSound()
    {
        PlayEffect(errorSound, 2.5f);
    }

    public void PlayButtonPress()
    {
        PlayEffect(buttonPress);
    }

    public void PlayGrindstone()
    {
        PlayEffect(grindStoneEffect);
    }

    public void PlayHighscore()
    {
        PlayEffect(highScore);
    }
    public void PlayTrapTrigger()
    {
        PlayEffect(trapTrigger);
    }

    /// <summary>
    /// Each call restarts the loop and a 3 second ForceCountingToStop timer by name, so the loop
    /// ends by itself 3 seconds after the last call.
    /// </summary>
    public void PlayScoreCounting()
    {
        PlayLoopedEffect(scoreCounting, volumeModifier: 1.5f, ignoreFilters: true);
        StopCoroutine("ForceCountingToStop");
        StartCoroutine("ForceCountingToStop");
    }

    public void StopScoreCountingNoEnd()
    {
        StopLoopedEffect(scoreCounting);
    }

    /// <summary>
    /// StopScoreCountingNoEnd is the same without the closing sound.
    /// </summary>
    public void StopScoreCounting()
    {
        StopLoopedEffect(scoreCounting);
        PlayEffect(scoreCountingEnd, 1.5f);
    }

    #region MainMusic

    /// <summary>
    /// Does nothing while a theme plays; otherwise crossfades a random theme onto the next ambient
    /// layer over duration seconds.
    /// </summary>
    public void FadeInMainTheme(float duration = 2f)
    {
        if (state == AudioState.Menu)
        {
            return;
        }
        StopCoroutine("PlayTracksSequentially");
        state = AudioState.Menu;
        FadeInRandomTrack(mainThemes, duration);
    }

    /// <summary>
    /// duration 0 stops the current ambient layer at once; otherwise it fades to 0 and stops at the
    /// end.
    /// </summary>
    public void StopMainTheme(float duration = 0f)
    {
        state = AudioState.None;

        if (duration > 0)
        {
            FadeOutLayer(ambientLayers[ambientLayerIndex], duration);
        }
        else
        {
            ambientLayers[ambientLayerIndex].Stop();
        }
    }

    /// <summary>
    /// With two ambient layers the audible index alternates 0, 1, 0. clips must not be empty, since
    /// the picked index is read unchecked.
    /// </summary>
    void FadeInRandomTrack(AudioClip[] clips, float duration)
    {
        int nextIndex = (ambientLayerIndex + 1) % ambientLayers.Length;
        ambientLayers[nextIndex].clip = clips[UnityEngine.Random.Range(0, clips.Length)];
        CrossFadeLayers(ambientLayers[nextIndex], ambientLayers[ambientLayerIndex], duration);
        ambientLayerIndex = nextIndex;
    }

    /// <summary>
    /// fadeIn rises from 0 to musicVolume while fadeOut drops to 0 and is stopped; duration 0 swaps
    /// them at once. The two id fields are shared by instrument and theme crossfades, so starting
    /// either kind cancels the previous tweens of either kind.
    /// </summary>
    void CrossFadeLayers(AudioSource fadeIn, AudioSource fadeOut, float duration)
    {
        fadeIn.volume = 0;
        fadeIn.Play();

        float targetVolume = musicVolume;

        if (duration == 0)
        {
            fadeIn.volume = targetVolume;
            fadeOut.volume = 0;
            fadeOut.Stop();
        }
        else
        {

            LeanTween.cancel(gameObject, fadeInTween);
            LeanTween.cancel(gameObject, fadeOutTween);
            fadeInTween = LeanTween.value(soundTweenTarget, (v) =>
            {

                fadeIn.volume = v;
            }, fadeIn.volume, targetVolume, duration).uniqueId;
            fadeOutTween = LeanTween.value(soundTweenTarget, (v) =>
            {
                fadeOut.volume = v;
            }, fadeOut.volume, 0, duration).setOnComplete(fadeOut.Stop).uniqueId;
        }
    }

    /// <summary>
    /// The tween id is not kept, so no other method can cancel this fade; delay postpones its
    /// start.
    /// </summary>
    void FadeOutLayer(AudioSource fadeOut, float duration, float delay = 0f)
    {
        if (duration == 0)
        {
            fadeOut.volume = 0;
            fadeOut.Stop();
        }
        else
        {
            LeanTween.value(soundTweenTarget, (v) =>
            {
                fadeOut.volume = v;
            }, fadeOut.volume, 0, duration).setOnComplete(fadeOut.Stop).setDelay(delay);
        }
    }

    /// <summary>
    /// Starts the source at 0 and raises it to musicVolume, at once for duration 0, otherwise over
    /// duration after delay seconds.
    /// </summary>
    void FadeInLayer(AudioSource fadeIn, float duration, float delay = 0f)
    {
        fadeIn.volume = 0;
        fadeIn.Play();

        float targetVolume = musicVolume;

        if (duration == 0)
        {
            fadeIn.volume = targetVolume;
        }
        else
        {
            LeanTween.value(soundTweenTarget, (v) =>
            {
                fadeIn.volume = v;
            }, fadeIn.volume, targetVolume, duration).setDelay(delay);
        }
    }

    #endregion

    public void PlayRandomExplosionSound()
    {
        PlayRandomEffect(ultimateExplosions);
    }

    #endregion

    public void EnableFilters()
    {
        lowPassFilter.enabled = true;
    }

    public void DisableFilters()
    {
        if (lowPassFilter != null)
        {
            lowPassFilter.enabled = false;
        }
    }

    public void PlayCollectEffect(AudioClip clip)
    {
        PlayEffect(clip, 1.5f);
    }

    float lastLoggedCollectSoulgem;
    float currentTime;

    public void PlayCollectSoulgem(AudioClip collectSound)
    {
        currentTime = Time.time;
        lastLoggedCollectSoulgem = currentTime;
    }

    public void PlayProjectileImpact(ProjectileInfo projInfo, ObjectMaterial.MaterialTypes impactMaterial)
    {
        PlayEffect(projInfo.impactSound, 1f);
    }

    public void PlayPlayerWeaponHit(GameObject enemy)
    {
        EnemyInfo info = enemy.GetComponent<EnemyInfo>();
        PlayEffect(info.weaponHitSound);
    }


    public void PlayEnemyWeaponHit(GameObject enemy, bool isBerserk)
    {
        EnemyInfo enemyInfo = enemy.GetComponent<EnemyInfo>();
        PlayEffect(info.weaponHitSound, 1.5f);
        PlayEnemyHit(enemyInfo);
    }

    /// <summary>
    /// Adds the enemy's own death clip at intensity when it returns one; the generic death sound at
    /// 0.5 plays in either case.
    /// </summary>
    public void PlayEnemyHit(EnemyInfo enemyInfo, float intensity = 1.2f)
    {
        randomDeathSound = enemyInfo.RandomDeathSound();

        if (randomDeathSound != null)
        {
            PlayEffect(randomDeathSound, intensity);
        }

        PlayEffect(genericEnemyDeath, .5f);
    }

    AudioClip randomDeathSound;

    public void PlayEnemyAttack(AudioClip attackSound)
    {
        PlayEffect(attackSound);
    }

    public void PlaySlam()
    {
        PlayEffect(berserkSlamSound, 2f);
    }

    public void PlayBerserkHit()
    {
        PlayEffect(info.berserkHitSound);
    }

    public void PlayHorn()
    {
        PlayEffect(hornSound, .7f);
    }

    public void PlayAmbientalMusic()
    {
        PlayLoopedEffect(ambientMusic);
    }

    public void PlayChestOpenSound()
    {
        PlayEffect(openChestEffect, 1.3f);
        PlayLoopedEffect(chestOpenLoopEffect, 1.3f);
    }

    public void StopChestOpenSound()
    {
        StopLoopedEffect(chestOpenLoopEffect);
    }

    public void StopAmbientalMusic()
    {
        StopLoopedEffect(ambientMusic);
    }

    internal void PlaySideStep()
    {
        PlayEffect(sideStep, .5f);
    }

    internal void PlayAirLaneChange()
    {
        PlayEffect(wingStrafeSound, .8f);
    }

    internal void PlayDeathbell()
    {
        PlayEffect(deathBell, .6f);
    }

    internal void PlayExplosion()
    {
        PlayEffect(explosion, 3f);
    }

    internal void PlayBodyFall()
    {
        PlayEffect(bodyFall);
    }

    /// <summary>
    /// Started by PlayScoreCounting; ends the loop without the closing sound.
    /// </summary>
    IEnumerator ForceCountingToStop()
    {
        yield return new WaitForSeconds(3f);
        StopScoreCountingNoEnd();
    }

    public void StopCharacterLine()
    {
        characterLinesLayer.Stop();
    }

    /// <summary>
    /// Rerolls while the pick equals the last greeting and there are two or more, so no greeting is
    /// picked twice in a row; an empty list plays nothing.
    /// </summary>
    public void PlayGreetings()
    {
        if (info.helloInterjections.Length == 0)
        {
            return;
        }
        AudioClip greetingsClip = GetRandomSound(info.helloInterjections);
        while (greetingsClip == info.lastPlayedHelloVersion && info.helloInterjections.Length > 1)
        {
            greetingsClip = GetRandomSound(info.helloInterjections);
        }
        info.lastPlayedHelloVersion = greetingsClip;
        PlayGreetingLine(greetingsClip);
    }
    public void PlayWeaponThanks()
    {
        PlayCharacterLine(info.thanksWeaponInterjections);
    }

    public void PlayGearThanks()
    {
        PlayCharacterLine(info.thanksGearInterjections);
    }

    public void PlayCharge()
    {
        PlayCharacterLine(info.chargeInterjections);
    }

    public void PlayCheer()
    {
        PlayCharacterLine(info.unlockInterjections);
    }

    public void PlayBored()
    {
        PlayCharacterLine(info.boredInterjections);
    }

    public void PlayBattlecry()
    {
        PlayCharacterLine(info.fightingInterjections);
    }

    public void PlayCongrats()
    {
        PlayCharacterLine(info.congratulationInterjections);
    }

    public void PlayWarning()
    {
        PlayCharacterLine(info.incomingInterjections);
    }

    /// <summary>
    /// The frontal hit plays at once on the effects layer; the death sound and then a random dying
    /// line follow on the voice layer, 0.5 seconds apart.
    /// </summary>
    public void PlayDeathVoice()
    {
        PlayEffect(info.frontalHit);
        StartCoroutine(PlayQueued(.5f, characterLinesLayer, info.deathSound, GetRandomSound(info.dyingInterjections)));
    }

    public void PlayRevive()
    {
        PlayEffect(thunderSound);
        PlayCharacterLine(info.revivingInterjections);
    }

    /// <summary>
    /// A weapon effect always plays at 0.85; with the voice layer idle, a draw below 0.2 adds a
    /// shout, about one attack in five.
    /// </summary>
    public void PlayHeroAttack(AudioClip[] weaponEffects)
    {
        PlayRandomEffect(weaponEffects, .85f);
        if (!characterLinesLayer.isPlaying)
        {
            float randomFloat = UnityEngine.Random.Range(0f, 1f);
            if (randomFloat < CHANCE_ATTACKSHOUTSOUND)
            {
                PlayCharacterLine(info.attackShoutSound);
            }
        }
    }

    /// <summary>
    /// weaponEffects must not be empty; the index is used unchecked.
    /// </summary>
    private void PlayRandomEffect(AudioClip[] weaponEffects, float intensity = 1f)
    {
        int random = UnityEngine.Random.Range(0, weaponEffects.Length);
        PlayEffect(weaponEffects[random], intensity);
    }

    internal void PlayFootstep(HeroInfo info)
    {
        PlayRandomEffect(info.footsteps, .2f);
    }

    internal void PlayCollectSoulgem()
    {
        PlayRandomEffect(soulgemsSounds);

    }

    public void PlaySideHit()
    {
        PlayRandomEffect(info.sidehitSounds);

        PlayCharacterSound(info.woundSound);
        PlayCharacterLine(info.sidehitInterjections);
    }

    /// <summary>
    /// The land effect is chosen now and played 0.25 seconds later at half volume.
    /// </summary>
    public void PlayJump()
    {
        PlayCharacterSound(info.jumpSound);
        PlayRandomEffect(info.jumpSFXs, .5f);
        var landsound = info.landSFXs[UnityEngine.Random.Range(0, info.landSFXs.Length)];
        StartCoroutine(PlayEffectDealayed(landsound, .25f, .5f));
    }

    public void PlayLand()
    {
        PlayCharacterSound(info.landSound);
    }

    public void PlayBerserk()
    {
        PlayLoopedEffect(berserkActiveSound, 1f, 1.5f);
        PlayCharacterSound(info.berserkStartSound);
    }

    /// <summary>
    /// playEndSFX false ends the loop silently, as in the other Stop methods.
    /// </summary>
    internal void StopBerserk(bool playEndSFX = true)
    {
        StopLoopedEffect(berserkActiveSound);
        if (playEndSFX)
        {
            PlayCharacterSound(info.berserkEndSound);
            PlayEffect(berserkEndSound);
        }
    }

    public void PlayWings()
    {
        PlayLoopedEffect(wingsActiveSound, 1f, 1.4f);
        PlayEffect(wingsStartSound, 1.5f);
    }

    internal void StopWings(bool playEndSFX = true)
    {
        StopLoopedEffect(wingsActiveSound);
        if (playEndSFX)
        {
            PlayEffect(wingsEndSound, 1.5f);
        }
    }

    public void PlayMagnet()
    {
        PlayLoopedEffect(magnetActiveSound);
        PlayEffect(magnetStartSound);
    }

    public void StopMagnet(bool playEndSFX = true)
    {
        StopLoopedEffect(magnetActiveSound);
        if (playEndSFX)
        {
            PlayEffect(magnetEndSound);
        }
    }

    /// <summary>
    /// Each part is skipped when its clip is unset.
    /// </summary>
    public void PlayMultiplier()
    {
        if (multiplierStartSound != null)
        {
            PlayEffect(multiplierStartSound);
        }
        if (multiplierActiveSound != null)
        {
            PlayLoopedEffect(multiplierActiveSound);
        }
    }

    public void StopMultiplier(bool playEndSFX = true)
    {
        // Stops the loop whenever its clip is set; the end clip plays only when it is set too.
        if (multiplierActiveSound != null)
        {
            StopLoopedEffect(multiplierActiveSound);
            if (playEndSFX && multiplierEndSound != null)
            {
                PlayEffect(multiplierEndSound);
            }
        }
    }

    public void PlayWound()
    {
        PlayCharacterSound(info.woundSound);
    }

    IEnumerator PlayHighscoreSoundCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        FadeInMainTheme(2f);
    }

    /// <summary>
    /// Plays the jingle and a congratulations line now, then after 2.5 seconds fades a theme in
    /// over 2 seconds.
    /// </summary>
    public void PlayHighscoreSounds()
    {
        PlayHighscore();
        PlayCongrats();
        StartCoroutine(PlayHighscoreSoundCoroutine(2.5f));
    }
}
