// Stand-in for Unity: particle emitters (legacy) and particle systems; they keep their settings and show nothing.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
        public bool emit { get; set; } = true;
        public float minSize { get; set; } = 0.1f;
        public float maxSize { get; set; } = 0.1f;
        public float minEnergy { get; set; } = 3f;
        public Vector3 rndVelocity { get; set; }

        /// <summary>
        /// Both Emit overloads make no particles in this stub, unlike Unity's legacy emitter, which
        /// spawns them.
        /// </summary>
        public void Emit() { }
        public void Emit(int count) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Clear() { }
    }
}
