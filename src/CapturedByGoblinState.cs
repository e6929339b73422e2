using System;

namespace game
{
    public class CapturedByGoblinState : BaseState
    {
        public CapturedByGoblinState(IWorker worker, GoblinBase goblinBase)
        {
            throw new NotImplementedException();
        }
    }
}
