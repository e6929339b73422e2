/*
 * Has a worker carry a pig home. On entry the pig is put in EmptyState, given the worker's speed
 * and started moving home on its own coroutine, so both travel together. Tick moves the worker
 * home and then hands it to HomeIdleState. Exit stops the pig, turns it to face forward and
 * activates the manual time state of its interactable.
 */
using System.Collections;

namespace game;

public class WorkerCarryPigState : BaseState
{
	private readonly Pig _pig;
	private readonly IWorker _worker;

	public WorkerCarryPigState(IWorker worker, Pig pig)
	{
		_pig = pig;
		_worker = worker;
	}

	public override IEnumerator Tick()
	{
		yield return _worker.CharacterController.MoveToPoint(_worker.HomePoint);
		_worker.StateMachine.SetState(new HomeIdleState(_worker));
	}

	public override void OnStateEnter()
	{
		_pig.StateMachine.SetState(new EmptyState());
		// The speed is copied once on entry. Later changes to the worker's speed do not reach the
		// pig.
		_pig.Speed = _worker.CharacterController.Speed;
		_pig.StartCoroutine(_pig.MoveToPoint(_worker.HomePoint));
	}

	public override void OnStateExit()
	{
		_pig.StopMoving();
		_pig.RotateFace();
		_pig.InteractableObject.ActivateManualTimeState();
	}
}
