/*
 * Moves the golden sheep one route step: it bleats, walks to the target road point, stops, turns
 * and returns to StandIdleState. While this state is active, the sheep has danger weight 0 and
 * ignores clicks. On exit the weight goes back to 1 and clicks are enabled again.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class GoldenSheepMoveState : BaseState
    {
        private readonly GoldenSheep _sheep;
        private readonly Point _targetPoint;

        public GoldenSheepMoveState(GoldenSheep sheep, Point targetPoint)
        {
            _sheep = sheep;
            _targetPoint = targetPoint;
        }

        public override IEnumerator Tick()
        {
            _sheep.Animator.Play("bleat");
            yield return null;
            while (_sheep.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }

            // With a null target, the sheep walks to the door point instead and is hidden, and it
            // stays in this state.
            if (_targetPoint != null)
            {
                yield return _sheep.MoveToPoint(_targetPoint, true);
                
                // Single-frame yields spread stopping, turning and the state change across
                // separate frames.
                yield return null;
                _sheep.StopMoving();

                yield return null;
                _sheep.RotateFace();

                yield return null;

                _sheep.StateMachine.SetState(new StandIdleState(_sheep));
                yield break;
            }

            yield return _sheep.MoveToPoint(CLevelController.Instance.GetUnitController().DoorPoint, true);
            _sheep.IsVisible = false;
        }

        public override void OnStateExit()
        {
            _sheep.InteractableObject.DangerWeight = 1;
            _sheep.InteractableObject.MouseEvents.IsInteractionDisabled = false;
        }

        public override void OnStateEnter()
        {
            _sheep.InteractableObject.DangerWeight = 0;
            _sheep.InteractableObject.MouseEvents.IsInteractionDisabled = true;
        }
    }
}
