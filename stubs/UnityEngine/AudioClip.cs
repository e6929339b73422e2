// Stand-in for the Unity engine: UnityEngine.AudioClip, only the members the game calls.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip() { }

        /// <summary>Seconds.</summary>
        public float length => 1f;

        /// <summary>Stand-in only: a silent clip for hosts and tests.</summary>
        public static AudioClip Create(string name) => new AudioClip { name = name };
    }
}
