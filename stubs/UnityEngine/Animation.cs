// Stand-in for the Unity engine (UnityEngine.Animation and its clip/state types): holds the states by clip name and what was last played; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A state is made on demand for each clip name. Play enables one state at time zero and
    /// remembers its name, the queued and cross-fade calls play at once only when nothing is on,
    /// and Stop resets every state.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length { get; set; }
        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public bool enabled;
        public int layer;
        public float speed = 1f, weight, time;
        public WrapMode wrapMode;
        public AnimationBlendMode blendMode;
        public float length => clip != null ? clip.length : 0f;
        public void AddMixingTransform(Transform mix) { }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string playing;
        bool isOn;

        /// A state is made on first use for a clip name (the clips of a prefab are not here).
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!states.TryGetValue(name, out var s))
                    states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }

        public bool isPlaying => isOn;
        public bool IsPlaying(string name) => isOn && playing == name;

        public bool Play() { isOn = true; return true; }
        /// <summary>
        /// An unknown name still gets a state and returns true here, where Unity returns false for
        /// a clip the component lacks.
        /// </summary>
        public bool Play(string name)
        {
            if (playing != null && states.TryGetValue(playing, out var old)) old.enabled = false;
            var s = this[name];
            if (s == null) return false;
            s.enabled = true; s.time = 0f;
            playing = name; isOn = true;
            return true;
        }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public AnimationState PlayQueued(string name) { if (!isOn) Play(name); return this[name]; }
        public AnimationState CrossFadeQueued(string name) => PlayQueued(name);
        public AnimationState CrossFadeQueued(string name, float fadeLength) => PlayQueued(name);
        public void Rewind(string name) { this[name].time = 0f; }
        public void Stop()
        {
            foreach (var s in states.Values) { s.enabled = false; s.time = 0f; }
            isOn = false; playing = null;
        }
    }
}
