/*
 * The player's progress as the game sees it; GameController gets it from
 * ProfileManager.LoadProfile and exposes it as Profile.
 */
namespace game
{
    public interface IPlayerProfile
    {
        int BonusLevel { get; }
        int TotalScore { get; }
        bool IsHintsEnabled { get; set; }
        /// <summary>
        /// One of the DIFFICULTY_NAMES values, and read-only through this interface.
        /// </summary>
        DIFFICULTY_NAMES Difficulty { get; }
        bool IsAwardCompleted(AwardType type);
        void SetAwardCompleted(AwardType type);
        void AddCollectable(AwardCollectableType type, int amount);
        int GetCollectable(AwardCollectableType type);
        LevelStatistics GetLevelStats(int levelNumber);
        void SetLevelStats(int levelNumber, LevelStatistics stats);
        bool IsBonusActive(BonusTypes type);
        bool HasPendingBonus();
        void ActivateBonus(BonusTypes type);
        /// <summary>
        /// String-keyed flags and integers sit beside the typed members.
        /// </summary>
        bool HasFlag(string flag);
        void SetFlag(string flag);
        int GetIntParam(string name);
        void SetIntParam(string name, int value);
    }
}
