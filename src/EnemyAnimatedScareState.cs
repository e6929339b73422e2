/*
 * Plays an enemy's attack on a worker and scares the worker partway through. On entry the worker
 * is parked in WorkerAnimationWaitState. Tick plays the summon sound, faces the worker and starts
 * "attack". At 40% of the clip it empties the worker's state and calls ScareMe if the worker
 * implements IScare. It then waits for the clip to end and returns the enemy to its main state.
 */
using System.Collections;
using UnityEngine;

namespace game
{
	public class EnemyAnimatedScareState : BaseState
	{
		private readonly IEnemy _enemy;
		private readonly IWorker _worker;

		public EnemyAnimatedScareState(IEnemy enemy, IWorker worker)
		{
			_enemy = enemy;
			_worker = worker;
		}

		public override IEnumerator Tick()
		{
			GameController.Instance.GetSoundManager().PlayOneShotSound(_enemy.Config.SummonSound);
			_enemy.CharacterController.SetDirection(_worker.CharacterController.transform.position, false);
			_enemy.CharacterController.PlayAnimation("attack");
			// The state info shows "attack" from the next frame on.
			yield return null;

			// normalizedTime counts plays of the clip, so 0.4 is 40% through the first play; a 1 s
			// clip reaches it after about 0.4 s.
			while (_enemy.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.4f)
			{
				yield return null;
			}

			_worker.StateMachine.SetState(new EmptyState());

			if (_worker is IScare worker)
			{
				worker.ScareMe();
			}
			
			while (_enemy.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				yield return null;
			}
			
			_enemy.GoToMainState();
		}

		public override void OnStateExit()
		{
			// The worker returns to its default state only while it is still in the wait or empty
			// state; any other state it has reached since is left as it is.
			if (_worker.StateMachine.CurrentState.GetType() == typeof(WorkerAnimationWaitState)
			    || _worker.StateMachine.CurrentState.GetType() == typeof(EmptyState))
			{
				_worker.ToDefaultState();
			}
		}

		public override void OnStateEnter()
		{
			_worker.StateMachine.SetState(new WorkerAnimationWaitState(_worker));
		}
	}
}
