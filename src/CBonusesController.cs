using System;

namespace game
{
    public class CBonusesController
    {
        public float GetCharacterSpeedBonus(CharacterController character) => throw new NotImplementedException();
        public float GetSuccubusAnimationPause() => throw new NotImplementedException();
    }
}
