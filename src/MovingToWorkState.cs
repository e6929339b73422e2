/*
 * Sends a worker running to an interactable target and tells the target on arrival. A target that
 * carries a CharacterController is followed as a moving character. Any other target is reached by
 * walking to its road point. Only on that path is road danger watched, and danger on the route
 * cancels the target's interaction. Cancellation of the interaction returns the worker to its
 * default state.
 */
using System.Collections;

namespace game;

public class MovingToWorkState : BaseState
{
	private readonly IWorker _worker;
	private readonly IWorkerTarget _target;

	public MovingToWorkState(IWorker worker, Interactable.InteractableObject target)
	{
		_worker = worker;
		_target = target;
	}

	public override IEnumerator Tick()
	{
		if (_target.gameObject.GetComponent<CharacterController>() != null)
		{
			// A target with a CharacterController can move, so the worker follows the character
			// rather than a fixed point.
			yield return _worker.CharacterController.FollowTarget(_target.gameObject.GetComponent<CharacterController>());
		}
		else
		{
			// The listener is added only on the walking path. OnStateExit removes it whichever
			// path ran.
			CLevelController.Instance.OnRoadDangerChange.AddListener(OnRoadDangerChange);
			yield return _worker.CharacterController.MoveToPoint(_target.RoadPoint);
		}

		// This is reached only after the follow or move coroutine has completed.
		_target.OnWorkerArrived(_worker);
	}

	public override void OnStateEnter()
	{
		_worker.SetSpeedMode(WorkerSpeedMode.RUN);
		// The order sound is optional, and a null clip plays nothing.
		if (_worker.Config.OrderReceivedSound != null)
		{
			GameController.Instance.GetSoundManager().PlayOneShotSound(_worker.Config.OrderReceivedSound);
		}

		_target.CancelInteractionDelegates.Add(OnInteractionCanceled);
	}

	public override void OnStateExit()
	{
		_target.CancelInteractionDelegates.Remove(OnInteractionCanceled);
		CLevelController.Instance.OnRoadDangerChange.RemoveListener(OnRoadDangerChange);
	}

	private void OnInteractionCanceled()
	{
		_worker.ToDefaultState();
	}

	private void OnRoadDangerChange()
	{
		// The guard keeps a late danger notification from using a missing worker or target.
		if (_worker == null || _target == null) return;
		if (CWaypoints.Instance.GetRoadDangerousPoint(_worker.CharacterController.CurrentRoadPoint, _target.RoadPoint) != null)
		{
			// A dangerous point on the remaining route cancels the target's interaction.
			_target.CancelInteraction();
		}
	}
}
