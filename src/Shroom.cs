/*
 * Enemy whose main behavior is handed entirely to ShroomBehaviorState.
 */
using UnityEngine;

namespace game
{
    public class Shroom : CEnemy
    {
        public override void GoToMainState()
        {
            StateMachine.SetState(new ShroomBehaviorState(this));
        }
    }
}
