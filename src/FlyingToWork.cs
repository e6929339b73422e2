using System;

namespace game
{
    public class FlyingToWork : BaseState
    {
        public FlyingToWork(IWorker worker, IWorkerTarget target)
        {
            throw new NotImplementedException();
        }
    }
}
