/*
 * Makes a worker chase an enemy's character controller and report its arrival to the enemy. While
 * the state is active, the enemy's defeat or a cancelled interaction sends the worker back to its
 * default state. OnStateEnter adds the listeners and OnStateExit removes them.
 */
using System.Collections;

namespace game;

public class FollowEnemyState : BaseState
{
	private readonly IEnemy _enemy;
	private readonly IWorker _worker;

	public FollowEnemyState(IWorker worker, IEnemy enemy)
	{
		_worker = worker;
		_enemy = enemy;
	}

	public override IEnumerator Tick()
	{
		// OnWorkerArrived is called only after the follow coroutine completes.
		yield return _worker.CharacterController.FollowTarget(_enemy.CharacterController);
		_enemy.OnWorkerArrived(_worker);
	}

	public override void OnStateEnter()
	{
		_enemy.OnDefeated.AddListener(OnDefeated);
		_worker.SetSpeedMode(WorkerSpeedMode.RUN);
		(_enemy as IWorkerTarget)?.CancelInteractionDelegates.Add(OnInteractionCanceled);
		GameController.Instance.GetSoundManager().PlayOneShotSound(_worker.Config.AttackOrderReceiveSound);
	}

	public override void OnStateExit()
	{
		(_enemy as IWorkerTarget)?.CancelInteractionDelegates.Remove(OnInteractionCanceled);
		// Both removals mirror OnStateEnter, so neither callback can fire after the state is left.
		_enemy.OnDefeated.RemoveListener(OnDefeated);
	}

	private void OnDefeated(IEnemy enemy)
	{
		_worker.ToDefaultState();
	}

	private void OnInteractionCanceled()
	{
		_worker.ToDefaultState();
	}
}
