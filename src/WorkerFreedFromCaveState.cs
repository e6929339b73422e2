/*
 * Flies a freed worker home in one second. The worker moves in a straight line and spins about y
 * on the way, then its rotation is restored, it is placed exactly at home and it returns to its
 * default state. Entering the state makes the worker visible.
 */
using System.Collections;
using UnityEngine;

namespace game;

public class WorkerFreedFromCaveState : BaseState
{
	private readonly IWorker _worker;

	public WorkerFreedFromCaveState(IWorker worker)
	{
		_worker = worker;
	}

	public override IEnumerator Tick()
	{
		var fromRotation = _worker.transform.rotation.eulerAngles;
		var toPos = _worker.HomePoint.Position;
		var fromPos = _worker.transform.position;
		var elapsedTime = 0.0f;
		const float flyTimer = 1.0f;
		while (elapsedTime < flyTimer)
		{
			elapsedTime += Time.deltaTime;
			// On the last frame elapsedTime / flyTimer can exceed 1. Vector3.Lerp clamps it, so
			// the position never overshoots home.
			var nextPos = Vector3.Lerp(fromPos, toPos, elapsedTime / flyTimer);
			_worker.CharacterController.SetCurrentPosition(nextPos);
			// The spin adds 1500 degrees over the flight, which is about four and a sixth turns.
			// Halfway through it has added 750, and 750 % 360 leaves a 30 degree offset.
			var d = Mathf.Lerp(fromRotation.y, fromRotation.y + 1500.0f, elapsedTime / flyTimer) % 360f;
			_worker.transform.rotation = Quaternion.Euler(fromRotation.x, d, fromRotation.z);
			yield return null;
		}

		// Restoring the starting angles removes the offset left by the spin, whatever it was on
		// the last frame.
		_worker.transform.rotation = Quaternion.Euler(fromRotation);
		_worker.CharacterController.SetCurrentPosition(toPos);
		_worker.CharacterController.RotateFace();
		_worker.ToDefaultState();
	}

	public override void OnStateEnter()
	{
		_worker.CharacterController.IsVisible = true;
	}
}
