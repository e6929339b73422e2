/*
 * Handles a raven at rest. On entry it registers the raven and diverts it to FlyWithBagState if it
 * carries a bag. Otherwise Tick flies it home if needed, stops it, turns it to face forward and
 * hands it to HomeIdleState.
 */
using System.Collections;
using UnityEngine;

namespace game;

public class RavenIdleState : BaseState
{
	private readonly RavenWorker _raven;

	public RavenIdleState(RavenWorker raven)
	{
		_raven = raven;
	}

	public override IEnumerator Tick()
	{
		// Casting to Vector2 drops z, so a raven already at the home x and y does not fly,
		// whatever its depth.
		if ((Vector2)_raven.transform.position != (Vector2)_raven.HomePoint.Position)
		{
			var homePoint = _raven.HomePoint;
			yield return _raven.CharacterController.FlyToPoint(homePoint);
		}

		_raven.CharacterController.StopMoving();
		_raven.CharacterController.RotateFace();
		_raven.StateMachine.SetState(new HomeIdleState(_raven));
	}

	public override void OnStateEnter()
	{
		CLevelController.Instance.GetUnitController().RegisterWorker(_raven);
		if (_raven.Bag != null)
		{
			_raven.StateMachine.SetState(new FlyWithBagState(_raven));
		}
	}
}
