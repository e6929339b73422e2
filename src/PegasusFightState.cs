/*
 * Has the pegasus run to an enemy and strike it repeatedly. The enemy's OnDefeated event sends the
 * pegasus back to PegasusPatrolState. FightWith is called with the pegasus once it has reached the
 * enemy and turned to face it.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
    public class PegasusFightState : BaseState
    {
        private readonly Pegasus _pegasus;
        private readonly IEnemy _enemy;
        private readonly FightingWeapon _weapon;
        private float _timePassed;


        public PegasusFightState(Pegasus pegasus, IEnemy enemy)
        {
            _pegasus = pegasus;
            _enemy = enemy;
            // The weapon is fetched once at construction, so the pegasus must carry a
            // FightingWeapon component.
            _weapon = _pegasus.GetComponent<FightingWeapon>();
        }

        public override IEnumerator Tick()
        {
            _pegasus.GetComponent<AudioSource>()?.Play();
            _pegasus.Speed = _pegasus.RunSpeed;
            yield return _pegasus.FollowTarget(_enemy.CharacterController);

            _pegasus.StopMoving();
            _pegasus.SetDirection(_enemy.CharacterController.transform.position, false);
            _pegasus.Animator.Play("attack");

            _enemy.FightWith(_pegasus);

            // Damage is dealt once per AttackCooldown seconds of accumulated frame time. With a
            // cooldown of 1 at 60 fps, about every 60th frame deals GetDamage(), for example 5
            // with modifier 1. The first hit comes after a full cooldown, not on arrival, and the
            // timer resets to 0, dropping any overshoot.
            while (true)
            {
                _timePassed += Time.deltaTime;
                if (_timePassed >= _weapon.AttackCooldown)
                {
                    _enemy.DealDamage(_weapon.GetDamage());
                    _timePassed = 0;
                }
                yield return null;
            }
        }

        public override void OnStateEnter()
        {
            // Subscribing on entry means that a defeat during the approach also returns the
            // pegasus to patrol.
            _enemy.OnDefeated.AddListener(OnEnemyDefeated);
        }

        public override void OnStateExit()
        {
            _enemy.OnDefeated.RemoveListener(OnEnemyDefeated);
        }

        private void OnEnemyDefeated(IEnemy arg0)
        {
            _pegasus.StateMachine.SetState(new PegasusPatrolState(_pegasus));
        }
    }
}
