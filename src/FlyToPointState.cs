/*
 * Flies a character to a fixed point, then turns it with RotateFace and parks it in EmptyState.
 * The target is captured at construction, so each new destination needs a new instance.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class FlyToPointState : BaseState
    {
        private readonly CharacterController _character;
        private readonly Vector3 _targetPoint;

        public FlyToPointState(CharacterController character, Vector3 targetPoint)
        {
            _character = character;
            _targetPoint = targetPoint;
        }

        public override IEnumerator Tick()
        {
            yield return _character.FlyToPoint(_targetPoint);
            _character.RotateFace();
            _character.StateMachine.SetState(new EmptyState());
        }
    }
}
