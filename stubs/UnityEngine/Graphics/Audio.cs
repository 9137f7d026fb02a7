// Stand-in for Unity: sound clips, sources and the listener; they keep what is set and play nothing.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        // Nothing is heard, so nothing is ever playing.
        public bool isPlaying
        {
            get { return false; }
        }

        public void Play() { }
    }
}
