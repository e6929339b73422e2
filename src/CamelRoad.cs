/*
 * Sets up a camel that walks a route. Graph points are converted to world space, snapped to the
 * nearest road waypoints and stored in MoveWaypoints, and optional PointsList positions go into
 * RestWaypoints, for the states that receive this controller. Interaction is enabled only while
 * the camel is in EmptyState. When any interaction state's transition finishes, the camel switches
 * to CamelMoveState. Each frame, unless it is invisible or already scared, any enemy inside its
 * collider radius switches it to CamelScaredState.
 */
using System.Collections.Generic;
using System.Linq;
using Interactable;
using UnityEngine;

namespace game
{
    public class CamelRoad : CharacterController
    {
        public readonly List<Point> MoveWaypoints = new List<Point>();
        public readonly List<Vector3> RestWaypoints = new List<Vector3>();

        public int  CurrentWaypointIndex { get; set; }
        public InteractableObject InteractableObject { get; private set; }
        
        private CUnitController _uc;

        private void Start()
        {
            StartRotation = Quaternion.Euler(0f, -90f, 35.7f);
            _uc = CLevelController.Instance.GetUnitController();
            InteractableObject = GetComponent<InteractableObject>();
            InteractableObject.InteractionAllowedChecks.Add(()=>StateMachine.CurrentState.GetType() == typeof(EmptyState));
            // Every state's transition, when it finishes, sends the camel into CamelMoveState.
            InteractableObject.States.ForEach(s => s.Transition.OnTransitionFinished.AddListener(_ => SetCamelMoveState()));

            // Graph points are local to this object, so TransformPoint is applied before snapping
            // each one to its nearest waypoint.
            MoveWaypoints.AddRange(GetComponent<Graph>().Points
                .Select(p => CWaypoints.Instance.GetNearPoint(transform.TransformPoint(p.Point))));

            PointsList pointsList = GetComponent<PointsList>();
            if (pointsList != null)
            {
                RestWaypoints.AddRange(pointsList.Points);
            }

            // EmptyState is set before the listener is added, so this first change does not run
            // the enable/disable handler.
            StateMachine.SetState(new EmptyState());
            StateMachine.OnStateChanged.AddListener(() =>
            {
                if (StateMachine.CurrentState.GetType() == typeof(EmptyState))
                {
                    InteractableObject.EnableInteracation();
                }
                else
                {
                    InteractableObject.DisableInteracation();
                }
            });
        }

        private void Update()
        {
            var stateType = StateMachine.CurrentState.GetType();
            // Returning early avoids re-entering CamelScaredState every frame while an enemy stays
            // near. It also ignores enemies while the camel is hidden.
            if (stateType == typeof(InvisibleDisabledState) || stateType == typeof(CamelScaredState))
            {
                return;
            }

            // The sphere collider's radius doubles as the distance at which enemies scare the
            // camel.
            if (_uc.GetEnemiesInAZone(transform.position, Collider.radius).Count > 0)
            {
                StateMachine.SetState(new CamelScaredState(this));
            }
        }
        
        public void SetCamelMoveState()
        {
            StateMachine.SetState(new CamelMoveState(this));
        }
    }
}
