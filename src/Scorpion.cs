/*
 * Patrolling enemy that stuns instead of scaring. While in EnemyPatrolState it looks in its threat
 * sphere for the first worker that can be stunned and switches to ScorpionStunWorkerState with it.
 */
using Interactable;
using UnityEngine;

namespace game
{
    public class Scorpion : CEnemy
    {
        public InteractableObject StunPrefab;

        public override void GoToMainState()
        {
            StateMachine.SetState(new EnemyPatrolState(this, PatrolIndex));
        }

        /// <summary>
        /// Overrides the base scaring, so nothing is checked outside patrol.
        /// </summary>
        protected override void Update()
        {
            if (StateMachine.CurrentState.GetType() != typeof(EnemyPatrolState))
                return;
            var threatZone = Config.ThreatZoneCollider;
            
            var worker = UnitController.GetWorkersInZoneWithInterface<IStun>(
                    threatZone.transform.TransformPoint(threatZone.center),
                    threatZone.radius)
                .Find(w => w.CanBeStunned());

            if (worker != null)
                StateMachine.SetState(new ScorpionStunWorkerState(this, worker as IWorker));
        }
    }
}
