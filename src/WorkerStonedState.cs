/*
 * Handles a worker turned to stone, frozen or buried in sand. The constructor takes the matching
 * interactable prefab from the level controller. Entry cancels the current target's interaction,
 * stops the worker and disables its animator, which holds the pose. Tick creates the removal
 * interactable at the worker's "stoned_pos" child. The worker returns to its default state when
 * all of that interactable's states finish, or after 30 seconds. Exit re-enables the animator and
 * destroys the interactable.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game;

public class WorkerStonedState : BaseState
{
	/// <summary>
	/// Picks which of the level controller's three prefabs the constructor uses.
	/// </summary>
	public enum StonedPrefabType
	{
		STONED,
		FROZEN,
		SAND,
	}
	private readonly IWorker _worker;
	private InteractableObject _removeStonedInteractable;
	private InteractableObject _stonedPrefab;
	
	public WorkerStonedState(IWorker worker, StonedPrefabType prefabType)
	{
		_worker = worker;
		switch (prefabType)
		{
			case StonedPrefabType.STONED:
				_stonedPrefab = CLevelController.Instance.StonedInteractablePrefab;
				break;
			case StonedPrefabType.FROZEN:
				_stonedPrefab = CLevelController.Instance.FrozenInteractablePrefab;
				break;
			case StonedPrefabType.SAND:
				_stonedPrefab = CLevelController.Instance.SandInteractablePrefab;
				break;
			default:
				return;
		}
	}

	public override IEnumerator Tick()
	{
		_removeStonedInteractable = Object.Instantiate(_stonedPrefab, _worker.transform);
		// The worker's transform must have a child named "stoned_pos", or the position lookup
		// fails.
		_removeStonedInteractable.transform.position = _worker.transform.Find("stoned_pos").position;
		_removeStonedInteractable.StatesApi.OnAllStatesFinished.AddListener(() => { _worker.ToDefaultState(); });
		yield return new WaitForSeconds(30);
		_worker.ToDefaultState();
	}

	public override void OnStateExit()
	{
		// The animator is re-enabled on every exit, whether or not the interactable was ever
		// created.
		_worker.CharacterController.Animator.enabled = true;
		
		if (_removeStonedInteractable != null)
		{
			// The interaction is cancelled only while the interactable still has current state
			// data.
			if (_removeStonedInteractable.StatesApi.CurrentStateData != null)
			{
				_removeStonedInteractable.CancelInteraction();
			}
			
			Object.Destroy(_removeStonedInteractable.gameObject);
		}
	}

	public override void OnStateEnter()
	{
		_worker.CurrentTarget?.CancelInteraction();
		_worker.CharacterController.StopMoving();
		_worker.CharacterController.Animator.enabled = false;
	}
}
