/*
 * Thief goblin enemy whose main state is GoblinThiefWaitState and which enters GoblinDetainedState
 * instead of fighting when a worker arrives. Init stores the road point nearest its start position
 * before the base class enters the spawn state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class GoblinThief : CEnemy
    {
        public List<Interactable.InteractableObject> Targets;
        public float DetentionTime = 10f;
        public float CycleCooldown;
        public float InitialDelay;
        public bool FirstDelayPassed { get; set; }
        public Point StartPoint;
        
        protected override void Init()
        {
            StartPoint = CWaypoints.Instance.GetNearPoint(transform.position);
            base.Init();
        }

        protected override void Update()
        {
            var currentState = StateMachine.CurrentState.GetType();
            // No threat-zone scaring happens while waiting, detained or panicking; every other
            // state scares each frame.
            if (currentState == typeof(GoblinThiefWaitState) ||
                currentState == typeof(GoblinDetainedState) ||
                currentState == typeof(GoblinThiefPanicState))
                return;
            ScareWorkers();
        }

        public override void GoToMainState()
        {
            StateMachine.SetState(new GoblinThiefWaitState(this));
        }

        public override void OnWorkerArrived(IWorker hero)
        {
            CheckMarker.SetActive(false);
            StateMachine.SetState(new GoblinDetainedState(this, hero));
        }
    }
}
