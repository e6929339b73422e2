namespace game
{
    /// <summary>
    /// One level's results as the profile stores them.
    /// </summary>
    public class LevelStatistics
    {
        public LevelStatistics(int levelNumber)
        {
            LevelNumber = levelNumber;
        }

        public int LevelNumber { get; set; }
        public int BestScore { get; set; }
        public int Medal { get; set; }
        public int CompleteCount { get; set; }
        /// <summary>
        /// Seconds.
        /// </summary>
        public float LastCompleteTime { get; set; }
        public float BestCompleteTime { get; set; }
        public int LastScore { get; set; }
        /// <summary>
        /// A mini-game's own counter (e.g. bats shot, ships sunk).
        /// </summary>
        public int Counter1 { get; set; }
    }
}
