/*
 * Sends the doe back to the road point nearest its spawn position, advances CurrentPointIndex and
 * starts a new KireneanDoeMainState for the next config. The doe's own clicks are disabled and
 * locked for the whole trip, and both flags are cleared on exit.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
    public class KireneanDoeMoveBackState : BaseState
    {
        private readonly KireneanDoe _doe;
        private readonly KireneanDoePointConfig _config;

        public KireneanDoeMoveBackState(KireneanDoe doe)
        {
            _doe = doe;
            // The config is read with the current index; the increment in Tick happens only after
            // the walk back finishes.
            _config = _doe.PointsConfig[_doe.CurrentPointIndex];
        }
        
        public override IEnumerator Tick()
        {
            yield return _doe.MoveToPoint(CWaypoints.Instance.GetNearPoint(_config.TargetSpawnPosition.position), true);
            _doe.CurrentPointIndex++;
            _doe.StateMachine.SetState(new KireneanDoeMainState(_doe));
        }

        public override void OnStateEnter()
        {
            _doe.InteractableObject.MouseEvents.IsInteractionDisabled = true;
            _doe.InteractableObject.MouseEvents.InteractionLock = true;
        }
        
        public override void OnStateExit()
        {
            _doe.InteractableObject.MouseEvents.InteractionLock = false;
            _doe.InteractableObject.MouseEvents.IsInteractionDisabled = false;
        }
    }
}
