/*
 * Loops a fire spirit between flames. It takes a target from the spirit, walks to its road point,
 * faces it and waits out the whole attack clip. It then activates and resets the flame object and
 * releases it. When no target is returned, it walks to a random free waypoint and waits one frame.
 */
using System.Collections;
using UnityEngine;

namespace game
{
	public class FireSpiritBehaviorState : BaseState
	{
		private readonly FireSpirit _fireSpirit;

		private Interactable.InteractableObject _targetFlame;

		public FireSpiritBehaviorState(FireSpirit fireSpirit)
		{
			_fireSpirit = fireSpirit;
		}

		public override IEnumerator Tick()
		{
			while (true)
			{
				_targetFlame = _fireSpirit.SetTarget();

				if (_targetFlame != null)
				{
					yield return _fireSpirit.CharacterController.MoveToPoint(_targetFlame.RoadPoint);
					_fireSpirit.CharacterController.SetDirection(_targetFlame.transform.position, false);
					_fireSpirit.CharacterController.Animator.Play("attack");
					yield return null;

					while (_fireSpirit.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
					{
						yield return null;
					}

					_targetFlame.gameObject.SetActive(true);
					_targetFlame.ResetMe();
					_fireSpirit.ReleaseTarget(_targetFlame);
				}
				else
				{
					yield return _fireSpirit.CharacterController.MoveToPoint(
						CWaypoints.Instance.GetRandomFreePoint(_fireSpirit.CharacterController.CurrentRoadPoint));
					
					_fireSpirit.CharacterController.StopMoving();
					yield return null;
				}
			}
		}

		public override void OnStateExit()
		{
			// Releases a target still held when the state is left, for example mid-walk or
			// mid-attack, and clears the field so a later exit does not release it twice.
			if (_targetFlame != null)
			{
				_fireSpirit.ReleaseTarget(_targetFlame);
				_targetFlame = null;
			}
		}
	}
}
