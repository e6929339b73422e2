using System;

namespace game
{
    public class AwakeAnimationState : BaseState
    {
        public AwakeAnimationState(IWorker worker)
        {
            throw new NotImplementedException();
        }
    }
}
