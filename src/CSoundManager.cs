using System;
using UnityEngine;

namespace game
{
    public class CSoundManager
    {
        public void StartMusicClip(string clipName)
        {
            throw new NotImplementedException();
        }
        public void PlayOneShotSound(string soundName)
        {
            throw new NotImplementedException();
        }
        public void PlayOneShotSound(AudioClip clip)
        {
            throw new NotImplementedException();
        }
    }
}
