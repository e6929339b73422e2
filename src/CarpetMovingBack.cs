using System;

namespace game
{
    public class CarpetMovingBack : BaseState
    {
        public CarpetMovingBack(CarpetWorker worker)
        {
            throw new NotImplementedException();
        }
    }
}
