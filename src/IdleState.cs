/*
 * Handles an idle worker. On entry it watches road danger, switches to BlockedState if the way
 * home is dangerous, and re-registers the worker. It consumes the scared flag and sends a bag
 * carrier to MoveWithBagState. Otherwise a worker already at home goes to HomeIdleState, and
 * heroes and dogs start a per-frame enemy scan. Tick walks the worker to a rest spot, waits, then
 * walks home and enters HomeIdleState. Exit restores run speed and stops the listener and the
 * scan.
 */
using System.Collections;
using UnityEngine;

namespace game;

public class IdleState : BaseState
{
	private readonly IWorker _worker;
	/// <summary>
	/// Kept so OnStateExit can stop the scan. It stays null for workers that never start one.
	/// </summary>
	private Coroutine _checkForEnemyCoroutine;

	public IdleState(IWorker worker)
	{
		_worker = worker;
	}

	public override IEnumerator Tick()
	{
		_worker.SetSpeedMode(WorkerSpeedMode.WALK);
		switch (_worker.WorkerType)
		{
			case E_PEOPLE_TYPE.E_FREE_PEASANT:
			{
				// When no free point is returned, the peasant skips resting and goes straight
				// home.
				var randomFreePoint = CWaypoints.Instance.GetRandomFreePoint(_worker.CharacterController.CurrentRoadPoint);
				if (randomFreePoint != null)
				{
					yield return _worker.CharacterController.MoveToPoint(randomFreePoint);
					_worker.CharacterController.StopMoving();
					_worker.CharacterController.RotateFace();
					// The integer Random.Range excludes its upper bound, so this plays "rest1" or
					// "rest2".
					_worker.CharacterController.Animator.Play($"rest{Random.Range(1, 3)}");
					// The float Random.Range includes both bounds, so the rest lasts from 3 to 5
					// seconds.
					yield return new WaitForSeconds(Random.Range(3f, 5f));
				}

				break;
			}
			case E_PEOPLE_TYPE.E_DOG:
			case E_PEOPLE_TYPE.E_HERO:
				yield return _worker.CharacterController.MoveToPoint(_worker.StayIdlePoint, false);
				_worker.CharacterController.StopMoving();
				_worker.CharacterController.RotateFace();
				_worker.CharacterController.Animator.Play(CharacterController.Idle);
				yield return new WaitForSeconds(_worker.Config.IdleWaitTime);
				break;
			default:
				yield return _worker.CharacterController.MoveToPoint(_worker.StayIdlePoint, false);
				_worker.CharacterController.StopMoving();
				_worker.CharacterController.RotateFace();
				_worker.CharacterController.Animator.Play(CharacterController.Idle);
				yield return new WaitForSeconds(_worker.Config.IdleWaitTime);
				break;
		}

		// Every branch ends here, so each idle cycle finishes at the home point.
		yield return _worker.CharacterController.MoveToPoint(_worker.HomePoint, false);
		_worker.StateMachine.SetState(new HomeIdleState(_worker));
	}

	public override void OnStateEnter()
	{
		// The listener is added before the early returns, so the removal in OnStateExit matches it
		// on every path.
		CLevelController.Instance.OnRoadDangerChange.AddListener(CheckForRoadBlock);
		if (CWaypoints.Instance.GetRoadDangerousPoint(_worker.CharacterController.CurrentRoadPoint, _worker.HomePoint) != null)
		{
			_worker.StateMachine.SetState(new BlockedState(_worker));
			return;
		}

		CLevelController.Instance.GetUnitController().RegisterWorker(_worker);
		// Workers that do not implement IScare count as not scared. The flag is reset so a later
		// idle entry does not reuse it.
		var wasScaredRecently = (_worker as IScare)?.WasScaredRecently ?? false;
		if (wasScaredRecently)
		{
			((IScare)_worker).WasScaredRecently = false;
		}

		if (_worker.Bag != null)
		{
			// A worker scared just before gets true here, so it takes its bag to the base drop
			// point.
			_worker.StateMachine.SetState(new MoveWithBagState(_worker, wasScaredRecently));
			return;
		}

		// The worker counts as home when the waypoint nearest its position is its HomePoint.
		if (CWaypoints.Instance.GetNearPoint(_worker.transform.position) == _worker.HomePoint)
		{
			_worker.StateMachine.SetState(new HomeIdleState(_worker));
		}
		else if (_worker.WorkerType is E_PEOPLE_TYPE.E_HERO or E_PEOPLE_TYPE.E_DOG)
		{
			// The scan runs as a coroutine on the character controller. OnStateExit stops it
			// there.
			_checkForEnemyCoroutine = _worker.CharacterController.StartCoroutine(CheckForNearbyEnemy());
		}
	}

	public override void OnStateExit()
	{
		// Tick sets walk speed, so leaving idle switches the worker back to running.
		_worker.SetSpeedMode(WorkerSpeedMode.RUN);
		CLevelController.Instance.OnRoadDangerChange.RemoveListener(CheckForRoadBlock);
		if (_checkForEnemyCoroutine != null)
		{
			_worker.CharacterController.StopCoroutine(_checkForEnemyCoroutine);
		}
	}

	private void CheckForRoadBlock()
	{
		if (CWaypoints.Instance.GetRoadDangerousPoint(_worker.CharacterController.CurrentRoadPoint, _worker.HomePoint) !=
		    null)
		{
			_worker.StateMachine.SetState(new BlockedState(_worker));
		}
	}

	private IEnumerator CheckForNearbyEnemy()
	{
		var uc = CLevelController.Instance.GetUnitController();
		while (true)
		{
			// The search radius is half the collider's width on x. The first enemy that this
			// worker type may target, that can be targeted now and that is not immune to damage is
			// chosen.
			var enemy = uc.GetEnemiesInAZone(_worker.transform.position, _worker.CharacterController.Collider.bounds.extents.x)
				.Find(e => e.Config.CanBeTargetedBy == _worker.WorkerType && e.CanBeTarget() && !e.Config.IsImmuneToDamage);
			if (enemy != null)
			{
				_worker.StateMachine.SetState(new FightingState(_worker, enemy));
				yield break;
			}

			// The scan repeats once per frame until it finds an enemy or OnStateExit stops it.
			yield return null;
		}
	}
}
