/*
 * Loops a wolf through its patrol waypoints. After each stop it waits between one and three
 * seconds and tries to hunt a worker. A hunt follows the chosen worker, scares it and releases the
 * target. If the wolf has a summon prefab and has not summoned yet, it then plays the summon
 * animation and spawns summons at its spawn point. The target is also released on exit, so leaving
 * mid-hunt still releases it.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class WolfBehaviorState : BaseState
    {
        private readonly Wolf _wolf;

        private IWorker _target;

        private int _patrolIndex;

        public WolfBehaviorState(Wolf wolf)
        {
            _wolf = wolf;
        }

        public override IEnumerator Tick()
        {
            while (true)
            {
                // The wrap is checked before the move, so the index is in range whenever
                // PatrolWaypoints is non-empty.
                if (_patrolIndex >= _wolf.PatrolWaypoints.Count)
                {
                    _patrolIndex = 0;
                }
                yield return _wolf.CharacterController.MoveToPoint(_wolf.PatrolWaypoints[_patrolIndex], false);
                _patrolIndex++;
                _wolf.CharacterController.StopMoving();

                // Random.Range(-1f, 1) is a float range, so the pause falls between 1 and 3
                // seconds.
                float delay = 2f + Random.Range(-1f, 1);
                yield return new WaitForSeconds(delay);
                yield return HuntForWorkers();
            }
        }

        private IEnumerator HuntForWorkers()
        {
            _target = _wolf.GetWorkerTarget();
            // With no available worker the hunt ends at once and patrol resumes.
            if (_target == null)
            {
                yield break;
            }

            yield return _wolf.CharacterController.FollowTarget(_target.CharacterController);
            _wolf.CharacterController.StopMoving();

            ((IScare)_target).ScareMe();

            _wolf.ReleaseWorkerTarget(_target);
            // The summon runs only while IsSummoned is false and a prefab is assigned.
            if (_wolf.SummonPrefab != null && !_wolf.IsSummoned)
            {
                yield return Summon();
            }
        }

        private IEnumerator Summon()
        {
            _wolf.CharacterController.Animator.Play(SummonAction);
            // One frame passes so the summon animation is current before its normalizedTime is
            // polled until it reaches 1.
            yield return null;
            while (_wolf.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                yield return null;
            }

            _wolf.SpawnPoint.Summon(_wolf.SummonPrefab, _wolf.SummonCount);
        }

        /// <summary>
        /// The state name is hashed once and shared by all instances; Animator.Play accepts the
        /// hash.
        /// </summary>
        private static readonly int SummonAction = Animator.StringToHash("summon");

        public override void OnStateEnter()
        {
            _wolf.CharacterController.StopMoving();
        }

        public override void OnStateExit()
        {
            // _target may be null if no hunt has found a worker, or may hold a worker already
            // released after a finished hunt.
            _wolf.ReleaseWorkerTarget(_target);
        }
    }
}
