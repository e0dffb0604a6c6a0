// Stand-in for Unity's AudioSource and AudioClip: silent, but playing for the clip's length of game time.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip lasting a_lengthSamples / a_frequency seconds.</summary>
        public static AudioClip Create(string a_name, int a_lengthSamples, int a_channels, int a_frequency, bool a_stream)
        {
            return new AudioClip { name = a_name, length = a_frequency > 0 ? (float)a_lengthSamples / a_frequency : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [System.NonSerialized] float _start = -1f;
        [System.NonSerialized] float _offset;

        public bool isPlaying => _start >= 0 && clip != null && _offset + Time.time - _start < clip.length && _gameObject._Live && _enabled;

        public float time
        {
            get => isPlaying ? _offset + Time.time - _start : _offset;
            set { _offset = value; if (_start >= 0) _start = Time.time; }
        }

        public void Play() { _start = Time.time; _offset = 0; }
        public void Stop() { _start = -1f; _offset = 0; }
    }
}
