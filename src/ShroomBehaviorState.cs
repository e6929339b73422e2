/*
 * Walks a shroom once along its patrol waypoints in order. It then stops and activates its
 * PoisonCloudSpell child, which is found on entry including inactive objects. Exit stops the
 * shroom and hides the cloud again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace game
{
	public class ShroomBehaviorState : BaseState
	{
		private readonly Shroom _shroom;
		readonly List<Point> _path;

		private int _currentPathIndex;
		private PoisonCloudSpell _poisonCloud;

		public ShroomBehaviorState(Shroom shroom)
		{
			_shroom = shroom;
			_path = _shroom.PatrolWaypoints;
		}

		public override IEnumerator Tick()
		{
			// Reset on each run of Tick, so the walk always starts from the first waypoint.
			_currentPathIndex = 0;

			while (_currentPathIndex < _path.Count)
			{
				yield return _shroom.CharacterController.MoveToPoint(_path[_currentPathIndex], false);
				_currentPathIndex++;
			}
			
			_shroom.CharacterController.StopMoving();
			_poisonCloud.gameObject.SetActive(true);
		}

		public override void OnStateEnter()
		{
			_poisonCloud = _shroom.GetComponentInChildren<PoisonCloudSpell>(true);
		}

		public override void OnStateExit()
		{
			_shroom.CharacterController.StopMoving();
			_poisonCloud.gameObject.SetActive(false);
		}
	}
}
