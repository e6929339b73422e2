/*
 * Runs a goblin thief back to its start point with the "IsScared" animator flag on and 2 extra
 * speed, then sets it waiting. Entry adds 2 and exit subtracts 2, so the two changes cancel out.
 */
using System.Collections;

namespace game
{
	public class GoblinThiefPanicState : BaseState
	{
		private readonly GoblinThief _goblin;

		public GoblinThiefPanicState(GoblinThief goblin)
		{
			_goblin = goblin;
		}

		public override IEnumerator Tick()
		{
			_goblin.CharacterController.Animator.SetBool("IsScared", true);
			yield return _goblin.CharacterController.MoveToPoint(_goblin.StartPoint);
			_goblin.CharacterController.Animator.SetBool("IsScared", false);
			_goblin.CharacterController.StateMachine.SetState(new GoblinThiefWaitState(_goblin));
		}

		public override void OnStateEnter()
		{
			_goblin.CharacterController.Speed += 2;
		}

		public override void OnStateExit()
		{
			_goblin.CharacterController.Speed -= 2;
		}
	}
}
