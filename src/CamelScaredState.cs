/*
 * Sends a frightened camel back to its first waypoint at speed 4, then stops it, turns it and
 * leaves it in EmptyState. Entering cancels the camel's current interaction and resets
 * CurrentWaypointIndex to 0, so a later CamelMoveState starts the route from the beginning.
 * ResetSpeed runs on exit.
 */
using System.Collections.Generic;
using Interactable;
using UnityEngine;
using System.Collections;


namespace game
{
    public class CamelScaredState : BaseState
    {
        private readonly CamelRoad _camelRoad;

        private List<CWaypoints> _caravanWaypoints;

        public CamelScaredState(CamelRoad camelRoad)
        {
            this._camelRoad = camelRoad;
        }

        public override IEnumerator Tick()
        {
            yield return this._camelRoad.MoveToPoint(this._camelRoad.MoveWaypoints[0], false);
            this._camelRoad.StopMoving();
            this._camelRoad.RotateFace();
            this._camelRoad.StateMachine.SetState(new EmptyState());
        }

        public override void OnStateEnter()
        {
            this._camelRoad.InteractableObject.CancelInteraction();
            this._camelRoad.CurrentWaypointIndex = 0;
            this._camelRoad.Speed = 4f;
        }

        public override void OnStateExit()
        {
            _camelRoad.ResetSpeed();
        }
    }
}
