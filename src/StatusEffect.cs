using System;

namespace game
{
    public abstract class StatusEffect
    {
        public bool IsOver => throw new NotImplementedException();
        public void SumEffect(StatusEffect other)
        {
            throw new NotImplementedException();
        }
        public void Apply()
        {
            throw new NotImplementedException();
        }
    }
}
