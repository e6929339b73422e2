/*
 * Drives a golden sheep along a route tied to its interactable's state sequence. Route points come
 * from an optional Graph, converted to world space and snapped to road points. Each new
 * interactable state sends the sheep to the next route point through GoldenSheepMoveState. When
 * all states finish, the sheep switches to GoldenSheepFinalState.
 */
using Interactable;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class GoldenSheep : CharacterController
    {
        [HideInInspector] public InteractableObject InteractableObject;

        public readonly List<Point> MoveWaypoints = new List<Point>();
        private int _currentWaypointIndex;

        private void Start()
        {
            GetComponent<Graph>()?.Points.ForEach(p => MoveWaypoints.Add(CWaypoints.Instance.GetNearPoint(transform.TransformPoint(p.Point))));
            InteractableObject = GetComponent<InteractableObject>();
            InteractableObject.StatesApi.OnNewCurrentState.AddListener(OnStateCompleted);
            InteractableObject.StatesApi.OnAllStatesFinished.AddListener(() =>
            {
                StateMachine.SetState(new GoldenSheepFinalState(this));
            });

            StateMachine.SetState(new StandIdleState(this));
        }

        private void OnStateCompleted()
        {
            // State changes beyond the route length are ignored, and the index only moves forward,
            // one point per change.
            if (_currentWaypointIndex < MoveWaypoints.Count)
            {
                StateMachine.SetState(new GoldenSheepMoveState(this, MoveWaypoints[_currentWaypointIndex]));
                _currentWaypointIndex++;
            }
        }

        /// <summary>
        /// This overload matches the event's signature; the state argument is not used.
        /// </summary>
        private void OnStateCompleted(StateInfo arg0)
        {
            OnStateCompleted();
        }
    }
}
