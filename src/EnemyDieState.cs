/*
 * Runs an enemy's defeat. OnStateEnter stops it, plays the defeat sound, removes it from the
 * active enemies, raises the level's defeat event and credits kill awards. Tick then raises the
 * enemy's own defeat and death-animation events and picks how the enemy leaves. Skeletons go back
 * to the spawn pool after 2 s, and mummies and evil scrolls after 1 s. Enemies whose animator has
 * a "die" state go back after that clip, and the rest walk back through EnemyMoveBackState.
 */
using System.Collections;
using UnityEngine;

namespace game
{
	public class EnemyDieState : BaseState
	{
		private IEnemy _enemy;
		/// <summary>
		/// Set in OnStateEnter before ApplyCollectableAward reads it.
		/// </summary>
		private GameController _gc;
		/// <summary>
		/// Hash of the "die" state, used both to check that the animator has it and to play it.
		/// </summary>
		private static readonly int DieAction = Animator.StringToHash("die");

		public EnemyDieState(IEnemy enemy)
		{
			_enemy = enemy;
		}

		public override IEnumerator Tick()
		{
			_enemy.OnDefeated.Invoke(_enemy);
			_enemy.Config.OnDeathAnimationStarted.Invoke();
			
			if (_enemy.Config.Type == EnemyType.SKELETON)
			{
				yield return new WaitForSeconds(2);
				_enemy.SpawnPoint.PutEnemyBackToPool(_enemy);
			}
			else if (_enemy.Config.Type == EnemyType.MUMMY || _enemy.Config.Type == EnemyType.EVIL_SCROLL)
			{
				yield return new WaitForSeconds(1);
				_enemy.SpawnPoint.PutEnemyBackToPool(_enemy);
			}
			else if (_enemy.CharacterController.Animator.HasState(0, DieAction))
			{
				_enemy.CharacterController.Animator.Play(DieAction);
				yield return null;

				while (_enemy.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
				{
					yield return null;
				}
				
				_enemy.SpawnPoint.PutEnemyBackToPool(_enemy);
			}
			else
			{
				// This branch does not pool the enemy itself; the move-back state pools it on
				// arrival, while OnDeathAnimationFinished below fires right away.
				_enemy.StateMachine.SetState(new EnemyMoveBackState(_enemy));
			}
			
			_enemy.Config.OnDeathAnimationFinished.Invoke();
		}

		public override void OnStateEnter()
		{
			_enemy.CharacterController.StopMoving();
			_gc = GameController.Instance;
			_gc.GetSoundManager().PlayOneShotSound(_enemy.Config.DefeatSound);
			CLevelController.Instance.GetUnitController().RemoveActiveEnemy(_enemy);
			CLevelController.Instance.OnEnemyDefeated.Invoke(_enemy);
			ApplyCollectableAward();
		}

		/// <summary>
		/// Adds one to the kill award for the enemy's type. Wolves and Apollo wolves share one
		/// counter, spirits count toward KILL_X_GORGONS, and types without a case add nothing.
		/// </summary>
		private void ApplyCollectableAward()
		{
			CAwardsController auch = _gc.GetAwardsController();
			
			switch (_enemy.Config.Type)
			{
				case EnemyType.BOAR:
				    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_BOARS,1);
				    break;
				case EnemyType.SUCCUBUS:
				    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_SUCCUBUS,1);
				    break;
				case EnemyType.WOLF:
				case EnemyType.APOLLO_WOLF:
				    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_WOLFS,1);
				    break;
				case EnemyType.SPIRIT:
				    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_GORGONS,1);
				    break;
				case EnemyType.FIRE_SPIRIT:
                    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_FIRE_SPIRITS,1);
                    break;
				case EnemyType.EVIL_SCROLL:
				    auch.AddAwardCollectableProgress(AwardCollectableType.KILL_X_SCROLLS,1);
				    break;
			}
		}
	}
}
