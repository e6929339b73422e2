/*
 * Implements a carpet worker that flies to its targets and counts as free only while resting in
 * EmptyState. Its Init replaces the base one. It takes the nearest waypoint as home, finds its
 * workplace controller among its parents, registers with the unit controller and goes straight to
 * its default state. No awake animation is played.
 */
using Interactable;
using UnityEngine;

namespace game;

public class CarpetWorker : AbstractWorker
{
	public CarpetWorkplaceController WorkplaceController { get; private set; }
	public InteractableObject WaitForClickInteractable;
	public GameObject BagObject;

	/// <summary>
	/// Only EmptyState counts as free. Flying or moving back does not.
	/// </summary>
	public override bool IsFree()
	{
		return CharacterController.StateMachine.CurrentState.GetType() == typeof(EmptyState);
	}

	public override void ToDefaultState()
	{
		// Called off on its way, the carpet flies back before it rests.
		CharacterController.StateMachine.SetState(CharacterController.StateMachine.CurrentState is FlyingToWork
			? new CarpetMovingBack(this)
			: new EmptyState());
	}

	public override void AddTarget(IWorkerTarget target)
	{
		CurrentTarget = target;
		// Unlike the base AddTarget, no road-danger check is made, and targets of every kind go to
		// FlyingToWork.
		CharacterController.StateMachine.SetState(new FlyingToWork(this, target));
	}

	public override void StopWorking()
	{
		// RemoveTarget may already switch a FlyingToWork carpet to CarpetMovingBack through
		// ToDefaultState. The next line sets CarpetMovingBack again, so the carpet ends in that
		// state in every case.
		RemoveTarget(CurrentTarget);
		CharacterController.StateMachine.SetState(new CarpetMovingBack(this));
	}

	protected override void Init()
	{
		// HomePoint is overwritten here every time, unlike the base logic, which keeps a point set
		// earlier.
		HomePoint = CWaypoints.Instance.GetNearPoint(transform.position);
		WorkplaceController = GetComponentInParent<CarpetWorkplaceController>();
		CLevelController.Instance.GetUnitController().RegisterWorker(this);
		ToDefaultState();
	}
}
