/*
 * Moves an enemy around its patrol waypoints in a loop, starting from the index given to the
 * constructor and writing the reached index back to the enemy on exit.
 */
using System.Collections;

namespace game
{
    public class EnemyPatrolState : BaseState
    {
        private readonly IEnemy _enemy;
        private readonly CWaypoints _waypoints;
        
        private int _patrolIndex;


        public EnemyPatrolState(IEnemy enemy, int patrolIndex = 0)
        {
            _enemy = enemy;
            _waypoints = CWaypoints.Instance;
            _patrolIndex = patrolIndex;
        }
        
        public override IEnumerator Tick()
        {
            while (true)
            {
                // Wraps the index back to the first waypoint after the last; with 3 waypoints,
                // index 3 becomes 0.
                if (_patrolIndex >= _enemy.PatrolWaypoints.Count)
                {
                    _patrolIndex = 0;
                }

                // For any enemy other than a spirit, a dangerous point on the road to the next
                // waypoint resets the patrol to the first waypoint and retries next frame instead
                // of moving.
                if (_enemy.Config.Type != EnemyType.SPIRIT && _waypoints.GetRoadDangerousPoint(_enemy.CharacterController.CurrentRoadPoint, _enemy.PatrolWaypoints[_patrolIndex], true) != null)
                {
                    _patrolIndex = 0;
                    yield return null;
                }
                else
                {
                    yield return _enemy.CharacterController.MoveToPoint(_enemy.PatrolWaypoints[_patrolIndex], false);
                    _patrolIndex++;
                }
            }
        }

        public override void OnStateExit()
        {
            // Stores how far the patrol got before the state was left.
            _enemy.PatrolIndex = _patrolIndex;
            _enemy.CharacterController.StopMoving();
        }
    }
}
