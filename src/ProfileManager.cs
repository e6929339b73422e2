using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Knows the score levels and where the profile is kept.
    /// </summary>
    public class ProfileManager
    {
        private const string ProfileFileName = "profile.json";

        public ProfileManager(List<int> scorePointsLevels)
        {
            ScorePointsLevels = scorePointsLevels;
        }

        /// <summary>
        /// Total scores at which the next bonus is offered, ascending.
        /// </summary>
        public List<int> ScorePointsLevels { get; }

        public PlayerProfile LoadProfile()
        {
            return new PlayerProfile(Path.Combine(Application.persistentDataPath, ProfileFileName), ScorePointsLevels);
        }
    }
}
