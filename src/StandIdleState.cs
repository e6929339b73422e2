/*
 * On entering, stops the movement animation and instantly turns the character to its fixed forward
 * facing. Tick only waits a single frame.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class StandIdleState : BaseState
    {
        private readonly CharacterController _movingCharacterController;

        public StandIdleState(CharacterController movingCharacterController)
        {
            _movingCharacterController = movingCharacterController;
        }

        public override IEnumerator Tick()
        {
            yield return null;
        }
        
        public override void OnStateEnter()
        {
            // Stopping comes first so the idle animation is playing when the model is turned.
            _movingCharacterController.StopMoving();
            _movingCharacterController.RotateFace();
        }
    }
}
