/*
 * Holds a stunned worker. On entry it cancels the current target's interaction, stops the worker
 * and fires the "Stun" trigger. Tick creates a removal interactable as a child of the worker. The
 * worker returns to its default state when all of that interactable's states finish, or after 30
 * seconds. Exit cancels and destroys the interactable if it was created.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game;

public class StunnedState : BaseState
{
	private static readonly int IsStunned = Animator.StringToHash("Stun");
	private readonly IWorker _worker;
	private readonly InteractableObject _removeStunInteractablePrefab;
	/// <summary>
	/// Stays null until Tick runs. OnStateExit checks for that.
	/// </summary>
	private InteractableObject _removeStunInteractable;
	private readonly CUnitController _unitController;

	public StunnedState(IWorker worker, InteractableObject stunPrefab)
	{
		_worker = worker;
		_unitController = CUnitController.Instance;
		_removeStunInteractablePrefab = stunPrefab;
	}

	public override IEnumerator Tick()
	{
		_removeStunInteractable = Object.Instantiate(_removeStunInteractablePrefab, _worker.transform);
		_removeStunInteractable.StatesApi.OnAllStatesFinished.AddListener(() => { _worker.ToDefaultState(); });
		// The timeout ends the stun even if the removal interaction is never completed.
		yield return new WaitForSeconds(30);
		_worker.ToDefaultState();
	}

	public override void OnStateExit()
	{
		// Unity's overloaded null check also treats an already destroyed object as null.
		if (_removeStunInteractable != null)
		{
			_removeStunInteractable.CancelInteraction();
			Object.Destroy(_removeStunInteractable.gameObject);
		}
	}

	public override void OnStateEnter()
	{
		_worker.CurrentTarget?.CancelInteraction();
		_worker.CharacterController.StopMoving();
		_worker.CharacterController.Animator.SetTrigger(IsStunned);
	}
}
