using System;

namespace game
{
    public class FightingState : BaseState
    {
        public FightingState(IWorker worker, IEnemy enemy)
        {
            throw new NotImplementedException();
        }
    }
}
