using System;

namespace game
{
    public class SheepPaddockState : BaseState
    {
        public SheepPaddockState(Sheep sheep, SheepPaddock paddock)
        {
            throw new NotImplementedException();
        }
    }
}
