/*
 * Plays a dragon's flight from a start point to a destination. It places the dragon, starts the
 * take-off animation, flies straight to the destination, plays the landing animation and waits for
 * it to end. It then turns the dragon and leaves it in EmptyState.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class DragonFlyState : BaseState
    {
        private readonly Dragon _dragon;
        private Vector3 _startPoint;
        private Vector3 _destinationPoint;

        public DragonFlyState(Dragon dragon, Vector3 startPoint, Vector3 destinationPoint)
        {
            _dragon = dragon;
            _startPoint = startPoint;
            _destinationPoint = destinationPoint;
        }

        public override IEnumerator Tick()
        {
            _dragon.SetCurrentPosition(_startPoint);
            _dragon.Animator.Play("start_fly");
            // One frame passes so the Animator has switched to start_fly before the flight logic
            // continues.
            yield return null;

            // Small dragons leave at once and show their box holder three seconds later. Other
            // sizes wait one second before moving.
            if (_dragon.Size == DragonType.SMALL)
            {
                _dragon.ExecAfterDelay(() => _dragon.BoxesHolder.gameObject.SetActive(true), 3f);
            }
            else
            {
                yield return new WaitForSeconds(1);
            }
            yield return _dragon.MoveStraightToPoint(_destinationPoint, false);
            _dragon.Animator.Play("stop_fly");
            // This frame lets stop_fly become the current animator state before its progress is
            // read. normalizedTime reaches 1 at the end of one playthrough.
            yield return null;
            while (_dragon.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }
            _dragon.RotateFace();
            _dragon.StateMachine.SetState(new EmptyState());
        }
    }
}
