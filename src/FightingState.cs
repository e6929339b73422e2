using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// A hero fights an enemy: it faces it, holds it in its fight state and hits it with its
    /// FightingWeapon each cooldown until the enemy is defeated, then goes to its default state.
    /// </summary>
    public class FightingState : BaseState
    {
        private static readonly int AttackAction = Animator.StringToHash("attack");
        private readonly IWorker _worker;
        private readonly IEnemy _enemy;
        private readonly FightingWeapon _weapon;

        public FightingState(IWorker worker, IEnemy enemy)
        {
            _worker = worker;
            _enemy = enemy;
            // The weapon sits on the hero or one of its children.
            _weapon = _worker.transform.GetComponentInChildren<FightingWeapon>();
        }

        public override IEnumerator Tick()
        {
            float timePassed = 0;
            while (true)
            {
                timePassed += Time.deltaTime;
                if (timePassed >= _weapon.AttackCooldown)
                {
                    _enemy.DealDamage(_weapon.GetDamage());
                    timePassed = 0;
                }

                yield return null;
            }
        }

        public override void OnStateEnter()
        {
            _enemy.OnDefeated.AddListener(OnEnemyDefeated);
            _worker.CharacterController.StopMoving();
            _worker.CharacterController.SetDirection(_enemy.CharacterController.transform.position);
            _worker.CharacterController.Animator.Play(AttackAction);
            _enemy.FightWith(_worker.CharacterController);
        }

        public override void OnStateExit()
        {
            _enemy.OnDefeated.RemoveListener(OnEnemyDefeated);
        }

        private void OnEnemyDefeated(IEnemy enemy)
        {
            _worker.ToDefaultState();
        }
    }
}
