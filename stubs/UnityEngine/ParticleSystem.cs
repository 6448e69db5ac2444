// Stand-in for the Unity engine (UnityEngine): ParticleSystem that plays no particles, with its emission module.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool playing;
        bool emissionEnabled = true;

        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public EmissionModule emission => new EmissionModule(this);

        // A view of the system's emission: setting enabled writes through to it.
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get => system.emissionEnabled;
                set => system.emissionEnabled = value;
            }
        }
    }
}
