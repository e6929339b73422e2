using System;
using System.Collections.Generic;

namespace game
{
    public class ProfileManager
    {
        public List<int> ScorePointsLevels => throw new NotImplementedException();
    }
}
