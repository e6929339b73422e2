/*
 * Fires on the first enemy spawned at the given point and keeps that enemy's character object as
 * the arrow target.
 */
namespace game
{
    public class EnemySpawnEventTrigger : GameEventTrigger
    {
        public EnemySpawnPoint SpawnPoint;

        public override void Init()
        {
            SpawnPoint.OnEnemySpawned.AddListener(OnEnemySpawned);
        }

        private void OnEnemySpawned(IEnemy enemy)
        {
            if (DynamicObject == null)
            {
                DynamicObject = enemy.CharacterController.gameObject;
                Trigger();
            }
        }
    }
}
