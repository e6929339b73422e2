/*
 * Freezes an enemy for a set time. On entry its animator and mouse interaction are turned off and
 * it leaves the active enemy list. Tick shows the child "iceblock" with its "show" clip and counts
 * the freeze time down each frame. It then plays "hide" and waits for that clip to end, for at
 * most about 3 s, before hiding the block and returning the enemy to its main state. OnStateExit
 * undoes each entry step.
 */
using System.Collections;
using UnityEngine;

namespace game
{
	public class EnemyFrozenState : BaseState
	{
		private IEnemy _enemy;
		private float _freezeTime;

		public EnemyFrozenState(IEnemy enemy, float freezeTime)
		{
			_enemy = enemy;
			_freezeTime = freezeTime;
		}

		public override IEnumerator Tick()
		{
			var iceblock = _enemy.CharacterController.transform.Find("iceblock");
			iceblock.gameObject.SetActive(true);
			iceblock.GetComponentInChildren<Animator>().Play("show");

			while (_freezeTime > 0)
			{
				_freezeTime -= Time.deltaTime;
				yield return null;
			}
			
			iceblock.GetComponentInChildren<Animator>().Play("hide");
			yield return null;

			// Cap on the wait for the hide clip, so a clip that never reaches its end still
			// unfreezes the enemy after about 3 s.
			var maxTime = 3;
			var passedTime = 0f;

			while (iceblock.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
			{
				if (passedTime > maxTime)
				{
					break;
				}
				
				passedTime += Time.deltaTime;
				yield return null;
			}
			
			iceblock.gameObject.SetActive(false);
			_enemy.GoToMainState();
		}

		public override void OnStateEnter()
		{
			_enemy.CharacterController.Animator.enabled = false;
			_enemy.MouseEvents.IsInteractionDisabled = true;
			CLevelController.Instance.GetUnitController().RemoveActiveEnemy(_enemy);
		}

		public override void OnStateExit()
		{
			_enemy.CharacterController.Animator.enabled = true;
			_enemy.MouseEvents.IsInteractionDisabled = false;
			CLevelController.Instance.GetUnitController().AddActiveEnemy(_enemy);
		}
	}
}
