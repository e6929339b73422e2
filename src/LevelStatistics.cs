using System;

namespace game
{
    public class LevelStatistics
    {
        public LevelStatistics(int levelNumber)
        {
            throw new NotImplementedException();
        }
        public int LevelNumber => throw new NotImplementedException();
        public int BestScore { get; set; }
        public int Medal => throw new NotImplementedException();
        public int CompleteCount => throw new NotImplementedException();
        public float LastCompleteTime => throw new NotImplementedException();
        public float BestCompleteTime => throw new NotImplementedException();
        public int LastScore => throw new NotImplementedException();
        public int Counter1 => throw new NotImplementedException();
    }
}
