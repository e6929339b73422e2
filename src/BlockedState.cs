using System;

namespace game
{
    public class BlockedState : BaseState
    {
        public BlockedState(IWorker worker)
        {
            throw new NotImplementedException();
        }
    }
}
