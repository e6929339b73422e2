/*
 * Reads the profile once from the JSON file at the given path, or starts a fresh ProfileData when
 * no file exists, and keeps it in memory. Every setter changes that object and then rewrites the
 * whole file through Save, so after each change the file matches memory. Bonuses are offered by
 * comparing the sum of the levels' best scores against the passed score thresholds, indexed by how
 * many bonuses were already taken.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace game
{
    /// <summary>
    /// The player's progress, kept in one JSON file that is written on each change.
    /// </summary>
    public class PlayerProfile : IPlayerProfile
    {
        private readonly string _path;
        private readonly List<int> _scorePointsLevels;
        private readonly ProfileData _data;

        public PlayerProfile(string path, List<int> scorePointsLevels)
        {
            _path = path;
            _scorePointsLevels = scorePointsLevels;
            // A fresh ProfileData has hints on and NORMAL difficulty. An existing file is read
            // whole.
            _data = File.Exists(path) ? JsonSerializer.Deserialize<ProfileData>(File.ReadAllText(path)) : new ProfileData();
        }

        public int BonusLevel => _data.BonusLevel;

        /// <summary>
        /// Sums BestScore over the stored levels, so levels never set add nothing.
        /// </summary>
        public int TotalScore => _data.Levels.Values.Sum(s => s.BestScore);

        public bool IsHintsEnabled
        {
            get => _data.IsHintsEnabled;
            set
            {
                _data.IsHintsEnabled = value;
                Save();
            }
        }

        public DIFFICULTY_NAMES Difficulty => _data.Difficulty;

        public bool IsAwardCompleted(AwardType type) => _data.CompletedAwards.Contains(type);

        public void SetAwardCompleted(AwardType type)
        {
            // CompletedAwards is a HashSet, so completing the same award twice keeps one entry but
            // still saves.
            _data.CompletedAwards.Add(type);
            Save();
        }

        public void AddCollectable(AwardCollectableType type, int amount)
        {
            // A missing type counts as 0, so adding 5 to an absent entry stores 5.
            _data.Collectables[type] = GetCollectable(type) + amount;
            Save();
        }

        public int GetCollectable(AwardCollectableType type) => _data.Collectables.GetValueOrDefault(type);

        /// <summary>
        /// A level never finished gets empty statistics (no medal).
        /// </summary>
        public LevelStatistics GetLevelStats(int levelNumber) =>
            _data.Levels.TryGetValue(levelNumber, out var stats) ? stats : new LevelStatistics(levelNumber);

        public void SetLevelStats(int levelNumber, LevelStatistics stats)
        {
            // Replaces any earlier entry for this level.
            _data.Levels[levelNumber] = stats;
            Save();
        }

        public bool IsBonusActive(BonusTypes type) => _data.ActiveBonuses.Contains(type);

        /// <summary>
        /// True once the total score reaches the score level that follows the bonuses taken.
        /// </summary>
        public bool HasPendingBonus() =>
            BonusLevel < _scorePointsLevels.Count && TotalScore >= _scorePointsLevels[BonusLevel];

        public void ActivateBonus(BonusTypes type)
        {
            _data.ActiveBonuses.Add(type);
            // BonusLevel both counts the bonuses taken and indexes the next threshold: with
            // thresholds [100, 300] and BonusLevel 1, a pending bonus needs a total of 300.
            _data.BonusLevel++;
            Save();
        }

        public bool HasFlag(string flag) => _data.Flags.Contains(flag);

        public void SetFlag(string flag)
        {
            _data.Flags.Add(flag);
            Save();
        }

        /// <summary>
        /// A name that was never set reads as 0.
        /// </summary>
        public int GetIntParam(string name) => _data.IntParams.GetValueOrDefault(name);

        public void SetIntParam(string name, int value)
        {
            _data.IntParams[name] = value;
            Save();
        }

        private void Save()
        {
            // The whole file is rewritten each time; nothing is appended.
            File.WriteAllText(_path, JsonSerializer.Serialize(_data));
        }

        private class ProfileData
        {
            public HashSet<string> Flags { get; set; } = new HashSet<string>();
            public Dictionary<string, int> IntParams { get; set; } = new Dictionary<string, int>();
            public Dictionary<int, LevelStatistics> Levels { get; set; } = new Dictionary<int, LevelStatistics>();
            public HashSet<AwardType> CompletedAwards { get; set; } = new HashSet<AwardType>();
            public Dictionary<AwardCollectableType, int> Collectables { get; set; } = new Dictionary<AwardCollectableType, int>();
            public int BonusLevel { get; set; }
            public List<BonusTypes> ActiveBonuses { get; set; } = new List<BonusTypes>();
            /// <summary>
            /// These initializers also hold for a file that lacks a property, since deserializing
            /// starts from a new object.
            /// </summary>
            public bool IsHintsEnabled { get; set; } = true;
            public DIFFICULTY_NAMES Difficulty { get; set; } = DIFFICULTY_NAMES.NORMAL;
        }
    }
}
