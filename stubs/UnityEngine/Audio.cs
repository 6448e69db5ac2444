// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): silent clips, sources, listener and mixer.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        // Host: a silent clip lasting lengthSamples / frequency seconds.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    // Plays for its clip's length in real (unscaled) time since Play, unless it loops or is stopped.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying =>
            playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy) return; // as Unity: a disabled source cannot play
            playing = true;
            startedAt = Time.unscaledTime;
        }
        public void Stop() { playing = false; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;

        internal static void ResetState() { volume = 1f; }
    }
}

namespace UnityEngine.Audio
{
    // Keeps the exposed parameters it is given.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
