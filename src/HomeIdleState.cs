/*
 * Parks a worker at home. It stops the worker and turns it to face forward. If the config says it
 * is not visible at home, it hides the worker and plays the "worker_in" sound. Leaving the state
 * always makes the worker visible again.
 */
namespace game;

public class HomeIdleState : BaseState
{
	private readonly IWorker _worker;

	public HomeIdleState(IWorker worker)
	{
		_worker = worker;
	}

	public override void OnStateEnter()
	{
		_worker.CharacterController.StopMoving();
		_worker.CharacterController.RotateFace();
		if (!_worker.Config.VisibleAtHomePoint)
		{
			_worker.CharacterController.IsVisible = false;
			GameController.Instance.GetSoundManager().PlayOneShotSound("worker_in");
		}
	}

	public override void OnStateExit()
	{
		_worker.CharacterController.IsVisible = true;
	}
}
