// Stand-in for the Unity engine (UnityEngine.AudioSource/AudioClip/AudioListener and filters): they hold their settings and play state; no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// A blank clip: one second of silence at 44100 Hz.
        public int samples { get; internal set; } = 44100;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, playOnAwake = true, bypassEffects, bypassListenerEffects;
        public int timeSamples;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; timeSamples = 0; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioLowPassFilter : Behaviour { }
    public class AudioReverbFilter : Behaviour { }
}
