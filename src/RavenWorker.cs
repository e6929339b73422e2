/*
 * A raven worker whose default is RavenIdleState. It counts as free while resting there or at
 * home, and takes every order by flying.
 */
namespace game;

public class RavenWorker : AbstractWorker
{
	public override void ToDefaultState()
	{
		CharacterController.StateMachine.SetState(new RavenIdleState(this));
	}

	public override bool IsFree()
	{
		// Exact type checks, so states derived from these two do not count as free.
		return CharacterController.StateMachine.CurrentState.GetType() == typeof(RavenIdleState) ||
		       CharacterController.StateMachine.CurrentState.GetType() == typeof(HomeIdleState);
	}

	public override void AddTarget(IWorkerTarget target)
	{
		// The road-danger check of the base AddTarget is skipped, and targets of every kind go to
		// FlyingToWork.
		CurrentTarget = target;
		CharacterController.StateMachine.SetState(new FlyingToWork(this, target));
	}
}
