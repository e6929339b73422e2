/*
 * Walks a goblin thief to its start point, then switches it to GoblinThiefWaitState.
 */
using System.Collections;

namespace game
{
	public class GoblinThiefMoveToBase : BaseState
	{
		private readonly GoblinThief _goblin;

		public GoblinThiefMoveToBase(GoblinThief goblin)
		{
			_goblin = goblin;
		}

		public override IEnumerator Tick()
		{
			yield return _goblin.CharacterController.MoveToPoint(_goblin.StartPoint);
			_goblin.StateMachine.SetState(new GoblinThiefWaitState(_goblin));
		}
	}
}
