using System.Collections.Generic;
using Interactable;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Pegasus: patrols its graph waypoints, eats when its feeder has food until fed FeedsNeeded
    /// times, and fights the enemies that come within VisionRadius while patrolling.
    /// </summary>
    public class Pegasus : CharacterController
    {
        public InteractableObject Feeder;
        public float RunSpeed;
        public float PatrolSpeed;
        public int FeedsNeeded = 1;
        public float VisionRadius = 3f;
        public int FeededTimes { get; set; }
        public bool IsFeeded => FeededTimes >= FeedsNeeded;
        public List<Point> MoveWaypoints { get; } = new List<Point>();
        public int CurrentMoveIndex { get; set; }
        public bool InverseMoveDirection { get; set; }

        private void Start()
        {
            // Graph points are local to this object; each is snapped to the nearest road point.
            GetComponent<Graph>()?.Points.ForEach(p => MoveWaypoints.Add(CWaypoints.Instance.GetNearPoint(transform.TransformPoint(p.Point))));
            Feeder.StatesApi.OnNewCurrentState.AddListener(OnFeederStateChanged);
            StateMachine.SetState(new PegasusPatrolState(this));
        }

        private void Update()
        {
            if (StateMachine.CurrentState.GetType() != typeof(PegasusPatrolState))
                return;
            var enemy = UnitController.GetEnemiesInAZone(transform.position, VisionRadius)
                .Find(e => e.CanBeTarget() && !e.Config.IsImmuneToDamage);
            if (enemy != null)
            {
                StateMachine.SetState(new PegasusFightState(this, enemy));
            }
        }

        private void OnFeederStateChanged(StateInfo state)
        {
            // A timed feeder state means food waits for the pegasus to start eating it.
            if (!IsFeeded && state.IsTimeState() && StateMachine.CurrentState.GetType() == typeof(PegasusPatrolState))
            {
                StateMachine.SetState(new PegasusEatState(this));
            }
        }
    }
}
