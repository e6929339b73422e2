/*
 * Ends the golden sheep's sequence. It plays the bleat animation to its end, walks to the unit
 * controller's door point, and becomes invisible and disabled.
 */
using System.Collections;

namespace game
{
    public class GoldenSheepFinalState : BaseState
    {
        private readonly GoldenSheep _sheep;
        private readonly Point _targetPoint;

        public GoldenSheepFinalState(GoldenSheep sheep)
        {
            _sheep = sheep;
        }

        public override IEnumerator Tick()
        {
            _sheep.Animator.Play("bleat");
            // One frame passes so the bleat animation is current before its normalizedTime is
            // polled until it reaches 1.
            yield return null;
            while (_sheep.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }

            yield return _sheep.MoveToPoint(CLevelController.Instance.GetUnitController().DoorPoint, true);
            _sheep.StateMachine.SetState(new InvisibleDisabledState(_sheep));
        }

        /// <summary>
        /// Zeroing the danger weight and disabling clicks keeps the departing sheep out of play.
        /// Nothing in this state restores them.
        /// </summary>
        public override void OnStateEnter()
        {
            _sheep.InteractableObject.DangerWeight = 0;
            _sheep.InteractableObject.MouseEvents.IsInteractionDisabled = true;
        }
    }
}
