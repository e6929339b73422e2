// Stand-in for the Unity engine: UnityEngine.AudioSource, only the members the game calls.
namespace UnityEngine
{
    /// <summary>Makes no sound; isPlaying follows Play/Stop and the clip's length in unscaled time.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _volume = 1f;
        [SerializeField] private bool _loop;
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
        public bool loop { get => _loop; set => _loop = value; }
        public bool isPlaying => _playing && _clip != null && (_loop || Time.unscaledTime - _startTime < _clip.length);

        public void Play()
        {
            _playing = true;
            _startTime = Time.unscaledTime;
        }

        public void Stop() => _playing = false;
        public void PlayOneShot(AudioClip clip) { }
    }
}
