/*
 * Patrolling enemy that, when it sees a scarable worker, switches to PutWorkerIntoStone with it,
 * then runs threat-zone scaring each frame while patrolling.
 */
namespace game
{
    public class Spirit : CEnemy
    {
        public WorkerStonedState.StonedPrefabType AbilityPrefabType;

        protected override void Update()
        {
            if (StateMachine.CurrentState.GetType() != typeof(EnemyPatrolState))
                return;
            var worker = GetVisibleWorkersWithInterface<IScare>().Find(w => (( IScare )w).CanBeScared());
            if (worker != null)
                StateMachine.SetState(new PutWorkerIntoStone(this, worker));

            ScareWorkers();
        }
    }
}
