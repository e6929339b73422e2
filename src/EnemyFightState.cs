/*
 * On entry, stops the enemy, faces the character controller given to the constructor and plays the
 * "attack" state by its hash; no other member is overridden.
 */
using UnityEngine;

namespace game
{
	public class EnemyFightState : BaseState
	{
	    private readonly IEnemy _enemy;
	    private readonly CharacterController _characterController;

		private static readonly int AttackAction = Animator.StringToHash("attack");

		public EnemyFightState(IEnemy enemy, CharacterController characterController)
		{
			_enemy = enemy;
			_characterController = characterController;
		}

		public override void OnStateEnter()
	    {
		    _enemy.CharacterController.StopMoving();
		    _enemy.CharacterController.SetDirection(_characterController.transform.position, false);
            _enemy.CharacterController.Animator.Play(AttackAction);
        }
	}
}
