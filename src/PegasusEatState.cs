/*
 * Sends the pegasus at run speed to its feeder's road point, faces the feeder, plays the feed
 * animation and starts the feeder's manual timer. The state then waits for the feeder's current
 * transition to finish. That callback counts one feeding and returns the pegasus to
 * PegasusPatrolState.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
    public class PegasusEatState : BaseState
    {
        private readonly Pegasus _pegasus;

        private int _currentMoveIndex;
        private bool _inverseMoveDirection;

        public PegasusEatState(Pegasus pegasus)
        {
            _pegasus = pegasus;
        }

        public override IEnumerator Tick()
        {
            yield return _pegasus.MoveToPoint(_pegasus.Feeder.RoadPoint, true);
            _pegasus.StopMoving();
            _pegasus.SetDirection(_pegasus.Feeder.transform.position, false);
            _pegasus.Animator.Play("feed");
            _pegasus.Feeder.ActivateManualTimeState();
        }

        public override void OnStateEnter()
        {
            _pegasus.Speed = _pegasus.RunSpeed;
            // The listener is added on entry, so a transition that finishes before the pegasus
            // arrives also ends this state. It is removed again on exit.
            _pegasus.Feeder.CurrentStateData.Transition.OnTransitionFinished.AddListener(OnTransitionFinished);
        }

        public override void OnStateExit()
        {
            _pegasus.Feeder.CurrentStateData.Transition.OnTransitionFinished.RemoveListener(OnTransitionFinished);
        }

        private void OnTransitionFinished(StateTransition transition)
        {
            _pegasus.FeededTimes++;
            _pegasus.StateMachine.SetState(new PegasusPatrolState(_pegasus));
        }
    }
}
