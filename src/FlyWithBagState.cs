/*
 * Flies the worker to the unit controller's base drop point and unloads its bag there. It then
 * clears the bag, which also resets the animator flag, stops the worker and returns it to its
 * default state a frame later.
 */
using System.Collections;

namespace game;

public class FlyWithBagState : BaseState
{
	private readonly CUnitController _unitController;
	private readonly IWorker _worker;

	public FlyWithBagState(IWorker worker)
	{
		_worker = worker;
		_unitController = CLevelController.Instance.GetUnitController();
	}

	public override IEnumerator Tick()
	{
		// The base drop point is used whatever the bag holds. MoveWithBagState can instead pick a
		// point by bag contents.
		var dropPoint = _unitController.BaseResourceDropPoint;
		yield return _worker.CharacterController.FlyToPoint(dropPoint.Point);
		dropPoint.DropResources(_worker.Bag);
		_worker.Bag = null;
		_worker.CharacterController.StopMoving();
		yield return null;
		_worker.ToDefaultState();
	}
}
