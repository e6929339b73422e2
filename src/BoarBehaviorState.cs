/*
 * Drives a boar in an endless loop: it asks the boar for a field, walks to the field's road point,
 * cancels the field's interaction, faces it and plays "attack", then sets the field to "blocked",
 * releases it and rests three seconds. When no field is returned, the boar walks to a random free
 * waypoint and rests instead. OnStateExit releases whatever field is held when the state is left.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
	public class BoarBehaviorState : BaseState
	{
		private readonly Boar _boar;

		private InteractableObject _target;
		private int _patrolIndex;

		public BoarBehaviorState(Boar boar)
		{
			_boar = boar;
		}
		
		public override IEnumerator Tick()
		{
			while (true)
			{
				_target = _boar.SetFieldTarget();

				if (_target != null)
				{
					yield return _boar.CharacterController.MoveToPoint(_target.RoadPoint);
					_boar.CharacterController.StopMoving();
					_target.CancelInteraction();
					_boar.CharacterController.SetDirection(_target.transform.position, false);
					_boar.CharacterController.Animator.Play("attack");
					// One frame of the attack clip plays before the field's state changes.
					yield return null;

					_target.StatesApi.SetStateByName("blocked");
					_boar.ReleaseFieldTarget(_target);
					
					yield return new WaitForSeconds(3);
				}
				else
				{
					yield return _boar.CharacterController.MoveToPoint(CWaypoints.Instance.GetRandomFreePoint(_boar.CharacterController.CurrentRoadPoint));
					_boar.CharacterController.StopMoving();
					yield return new WaitForSeconds(3);
				}
			}
		}

		public override void OnStateExit()
		{
			_boar.ReleaseFieldTarget(_target);
		}
	}
}
