/*
 * Pins a worker inside a trap. Entry cancels the current target's interaction, stops the worker,
 * plays "stand", disables its collider, unregisters it and moves it to the trap's road point. Tick
 * waits a frame, then listens for the trap's states to finish. That event sends the worker to
 * AwakeAnimationState, and exit removes the listener, re-enables the collider and registers the
 * worker again.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game;

public class WorkerTrappedState : BaseState
{
	private readonly IWorker _worker;
	private readonly InteractableObject _trapInteractable;

	public WorkerTrappedState(IWorker worker, InteractableObject trapInteractable)
	{
		_worker = worker;
		_trapInteractable = trapInteractable;
	}

	public override IEnumerator Tick()
	{
		yield return null;
		_trapInteractable.StatesApi.OnAllStatesFinished.AddListener(OnTrapFinished);
		// The endless loop keeps Tick running. The state ends only through OnTrapFinished or
		// another SetState call.
		while (true)
		{
			yield return null;
		}
	}

	private void OnTrapFinished()
	{
		_worker.StateMachine.SetState(new AwakeAnimationState(_worker));
	}

	public override void OnStateEnter()
	{
		if (_worker.CurrentTarget != null)
		{
			_worker.CurrentTarget.CancelInteraction();
		}

		_worker.CharacterController.StopMoving();
		_worker.CharacterController.Animator.Play("stand");
		_worker.CharacterController.Collider.enabled = false;
		CLevelController.Instance.GetUnitController().UnregisterWorker(_worker);
		_worker.CharacterController.SetCurrentPosition(_trapInteractable.RoadPoint.Position);
	}

	public override void OnStateExit()
	{
		// If the state is left before Tick subscribes, this removes a listener that was never
		// added.
		_trapInteractable.StatesApi.OnAllStatesFinished.RemoveListener(OnTrapFinished);
		_worker.CharacterController.Collider.enabled = true;
		CLevelController.Instance.GetUnitController().RegisterWorker(_worker);
	}
}
