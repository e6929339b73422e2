/*
 * Drives a succubus. While it has no charmed workers it walks between random free waypoints. Once
 * it has any, it walks to its spawn point, sends each charmed worker to AwakeAnimationState and
 * dies. Alongside this, a coroutine started on entry looks each frame for a visible scareable
 * worker and switches to SuccubusCastCharm once it finds one that can be scared. Exit stops that
 * coroutine.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace game
{
	public class SuccubusBehaviorState : BaseState
	{
		private readonly Succubus _succubus;
		private Interactable.InteractableObject _target;
		private int _patrolIndex;
		
		private Coroutine _charmCoroutine;

		public SuccubusBehaviorState(Succubus succubus)
		{
			_succubus = succubus;
		}
		
		public override IEnumerator Tick()
		{
			while (_succubus.CharmedWorkers.Count == 0)
			{
				// The charmed count is checked only after each walk ends.
				yield return _succubus.CharacterController.MoveToPoint(CWaypoints.Instance.GetRandomFreePoint(_succubus.CharacterController.CurrentRoadPoint));
			}

			yield return _succubus.CharacterController.MoveToPoint(_succubus.SpawnPoint.RoadPoint);
			
			_succubus.CharmedWorkers.ForEach(w => w.StateMachine.SetState(new AwakeAnimationState(w)));
			_succubus.StateMachine.SetState(new EnemyDieState(_succubus));
		}
		
		public override void OnStateEnter()
		{
			_charmCoroutine = _succubus.StartCoroutine(CharmCoroutine());
		}

		public override void OnStateExit()
		{
			if (_charmCoroutine != null)
			{
				_succubus.StopCoroutine(_charmCoroutine);
			}
		}

		private IEnumerator CharmCoroutine()
		{
			while (true)
			{
				var target = _succubus.GetVisibleWorkersWithInterface<IScare>().FirstOrDefault();
				
				// Only the first visible worker is checked; if it cannot be scared, the search
				// retries next frame without trying the others.
				if (target != null && (target as IScare).CanBeScared())
				{
					_succubus.StateMachine.SetState(new SuccubusCastCharm(_succubus, target));
					yield break;
				}

				yield return null;
			}
		}
	}
}
