/*
 * Goblin enemy that kicks a visible scarable worker while patrolling and is detained, not fought,
 * when a worker arrives. It finds the GoblinBase during Init and cannot be targeted while
 * detained.
 */
using System;
using UnityEngine;

namespace game
{
    public class Goblin : CEnemy
    {
        [NonSerialized]
        public GoblinBase GoblinBase;
        public float DetentionTime = 10f;

        protected override void Init()
        {
            GoblinBase = FindObjectOfType<GoblinBase>();
            base.Init();
        }

        protected override void Update()
        {
            // Only the patrol state looks for workers. The first visible scarable worker starts
            // GoblinKickState, and threat-zone scaring runs after that.
            if (StateMachine.CurrentState.GetType() != typeof(EnemyPatrolState))
                return;
            var worker = GetVisibleWorkersWithInterface<IScare>().Find(w => (( IScare )w).CanBeScared());
            if (worker != null)
                StateMachine.SetState(new GoblinKickState(this, worker));
            
            ScareWorkers();
        }

        public override bool CanBeTarget()
        {
            return base.CanBeTarget() && StateMachine.CurrentState.GetType() != typeof(GoblinDetainedState);
        }

        public override void OnWorkerArrived(IWorker hero)
        {
            CheckMarker.SetActive(false);
            StateMachine.SetState(new GoblinDetainedState(this, hero));
        }
    }
}
