/*
 * Lets a goblin thief steal from an interactable by working the target's current state to
 * completion. On entry it aborts to GoblinThiefMoveToBase when the target has no state or only a
 * time state; otherwise it disables clicks on the target. Tick stops, faces the target over two
 * frames and plays the worker animation for that state. It fills the transition from zero over
 * WorkTime seconds, switches to the bag animation and walks home before waiting again.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
	public class GoblinThiefWorkState : BaseState
	{
		private readonly GoblinThief _goblin;
		private readonly InteractableObject _target;

		public GoblinThiefWorkState(GoblinThief goblin, InteractableObject target)
		{
			_goblin = goblin;
			_target = target;
		}

		public override IEnumerator Tick()
		{
			_goblin.CharacterController.StopMoving();

			yield return null;
			_goblin.CharacterController.SetDirection(_target.transform.position, true);
			yield return null;
			
			_goblin.CharacterController.Animator.Play(_target.CurrentStateData.GetAnimationByWorkerType(E_PEOPLE_TYPE.E_WORKER));
			var transition = _target.CurrentStateData.Transition;

			// Drops progress left from earlier work, so the theft always takes the full WorkTime.
			if (transition.Progress > 0)
			{
				transition.ResetProgress();
			}

			var workTime = _target.CurrentStateData.WorkTime;

			do
			{
				// Each frame adds deltaTime divided by WorkTime; with WorkTime 4 s at 60 fps that
				// is about 0.004 per frame, so about 240 frames to finish.
				transition.AddNormalizedProgress(Time.deltaTime / workTime);
				yield return null;
			} while (!transition.Finished);

			_goblin.CharacterController.Animator.SetBool("IsBag", true);

			// A time state the theft led to refuses clicks by itself until it ends.
			if (_target.CurrentStateData != null)
			{
				_target.MouseEvents.IsInteractionDisabled = false;
			}

			yield return _goblin.CharacterController.MoveToPoint(_goblin.StartPoint);
			_goblin.StateMachine.SetState(new GoblinThiefWaitState(_goblin));
		}

		public override void OnStateEnter()
		{
			if (_target.CurrentStateData == null || _target.CurrentStateData.IsTimeState())
			{
				_goblin.StateMachine.SetState(new GoblinThiefMoveToBase(_goblin));
			}
			else
			{
				_target.MouseEvents.IsInteractionDisabled = true;
			}
		}

		public override void OnStateExit()
		{
			_goblin.CharacterController.Animator.SetBool("IsBag", false);
			
			// Whether the state is left early or after the theft, clicks come back only on a
			// target that is in a non-time state.
			if (_target.CurrentStateData != null && !_target.CurrentStateData.IsTimeState())
			{
				_target.MouseEvents.IsInteractionDisabled = false;
			}
		}
	}
}
