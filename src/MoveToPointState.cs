/*
 * Waits for an optional delay, then walks the character toward a point using the waypoint path. It
 * then hands over to InvisibleDisabledState or StandIdleState, depending on invisibleOnArrive.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class MoveToPointState : BaseState
    {
        private readonly CharacterController _movingCharacterController;
        private readonly Point _targetPoint;
        private readonly float _delay;
        private readonly bool _invisibleOnArrive;

        public MoveToPointState(CharacterController movingCharacterController, Point targetPoint, float delay = 0f, bool invisibleOnArrive = false)
        {
            _movingCharacterController = movingCharacterController;
            _targetPoint = targetPoint;
            _delay = delay;
            _invisibleOnArrive = invisibleOnArrive;
        }

        public override IEnumerator Tick()
        {
            if (_delay > 0)
            {
                yield return new WaitForSeconds(_delay);
            }
            // MoveToPoint uses considerDanger = true by default, so the character stops one
            // waypoint before the target point.
            yield return _movingCharacterController.MoveToPoint(_targetPoint);
            if (_invisibleOnArrive)
            {
                // The state change stops this coroutine, which is harmless because it is the last
                // step.
                _movingCharacterController.StateMachine.SetState(new InvisibleDisabledState(_movingCharacterController));
            }
            else
            {
                _movingCharacterController.StateMachine.SetState(new StandIdleState(_movingCharacterController));
            }
        }
    }
}
