/*
 * Turns the worker and plays the "happy" clip. Workers whose animator has no such state on layer 0
 * return to their default state at once.
 */
using UnityEngine;

namespace game;

public class HappyAnimationState : BaseState
{
	private static readonly int Happy = Animator.StringToHash("happy");
	private readonly IWorker _worker;

	public HappyAnimationState(IWorker worker)
	{
		_worker = worker;
	}

	public override void OnStateEnter()
	{
		// The point to face is the worker's own position minus
		// CommonIncludes.PlaneForwardDirection.
		_worker.CharacterController.SetDirection(_worker.transform.position - CommonIncludes.PlaneForwardDirection);
		// HasState checks layer 0 only, so a "happy" state on another layer is not found.
		if (!_worker.CharacterController.Animator.HasState(0, Happy))
		{
			_worker.ToDefaultState();
		}
		else
		{
			_worker.CharacterController.Animator.Play(Happy);
		}
	}
}
