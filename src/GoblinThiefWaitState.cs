/*
 * Idles a goblin thief after a one-time initial delay and then each cycle's cooldown. It waits
 * until one of its targets has a current state that is not a time state, then sends the thief to
 * that target. On entry, any interaction aimed at the goblin is cancelled while it is a work
 * target.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
	public class GoblinThiefWaitState : BaseState
	{
		private readonly GoblinThief _goblin;

		public GoblinThiefWaitState(GoblinThief goblin)
		{
			_goblin = goblin;
		}

		public override IEnumerator Tick()
		{
			if (!_goblin.FirstDelayPassed)
			{
				_goblin.FirstDelayPassed = true;
				yield return new WaitForSeconds(_goblin.InitialDelay);
			}
			
			yield return new WaitForSeconds(_goblin.CycleCooldown);

			while (true)
			{
				// Polled once a second; the first matching target in list order wins.
				var target = _goblin.Targets.Find(t => t.CurrentStateData != null && !t.CurrentStateData.IsTimeState());

				if (target != null)
				{
					_goblin.StateMachine.SetState(new GoblinThiefMoveToTarget(_goblin, target));
					yield break;
				}

				yield return new WaitForSeconds(1);
			}
		}

		public override void OnStateEnter()
		{
			if (_goblin.IsWorkTarget)
			{
				_goblin.CancelInteraction();
			}
		}
	}
}
