using System.Collections.Generic;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Plays sounds and music through the game controller's two audio sources; clips are found
    /// by name among the given ones.
    /// </summary>
    public class CSoundManager
    {
        private readonly AudioSource _soundSource;
        private readonly AudioSource _musicSource;
        private readonly List<AudioClip> _clips;

        public CSoundManager(AudioSource soundSource, AudioSource musicSource, List<AudioClip> clips)
        {
            _soundSource = soundSource;
            _musicSource = musicSource;
            _clips = clips;
        }

        /// <summary>
        /// A name with no clip leaves the music playing as it is.
        /// </summary>
        public void StartMusicClip(string clipName)
        {
            var clip = FindClip(clipName);
            if (clip == null || _musicSource.clip == clip && _musicSource.isPlaying)
            {
                return;
            }
            _musicSource.clip = clip;
            _musicSource.loop = true;
            _musicSource.Play();
        }

        public void PlayOneShotSound(string soundName)
        {
            PlayOneShotSound(FindClip(soundName));
        }

        public void PlayOneShotSound(AudioClip clip)
        {
            if (clip != null)
            {
                _soundSource.PlayOneShot(clip);
            }
        }

        private AudioClip FindClip(string clipName) => _clips.Find(c => c != null && c.name == clipName);
    }
}
