/*
 * Wolf enemy that claims workers as targets through a dictionary shared by all wolves, so no two
 * wolves hold the same worker. GetWorkerTarget picks the first visible scareable worker that is in
 * WorkingState, unclaimed and reachable without a dangerous point, and records the claim.
 * ReleaseWorkerTarget removes a claim only for the wolf that made it. OnDestroy clears a claim
 * held by the wolf being destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
	public class Wolf : CEnemy
	{
		public GameObject SummonPrefab;
		public int SummonCount;

		private static readonly Dictionary<IWorker, IEnemy> WorkerTargetToEnemyDict = new Dictionary<IWorker, IEnemy>();

		public override void GoToMainState()
		{
			StateMachine.SetState(new WolfBehaviorState(this));
		}

		public IWorker GetWorkerTarget()
		{
			var workers = GetVisibleWorkersWithInterface<IScare>();

			if (workers.Count == 0)
			{
				return null;
			}

			var target = workers.Find(
				w =>
				{
					return w.StateMachine.CurrentState.GetType() == typeof(WorkingState) 
					       && !WorkerTargetToEnemyDict.ContainsKey(w) 
					       && CWaypoints.Instance.GetRoadDangerousPoint(CharacterController.CurrentRoadPoint, w.CharacterController.CurrentRoadPoint) == null;
				});

			if (target != null)
			{
				WorkerTargetToEnemyDict.Add(target, this);
			}
			
			return target;
		}

		public void ReleaseWorkerTarget(IWorker target)
		{
			if (target == null)
			{
				return;
			}

			if (WorkerTargetToEnemyDict.ContainsKey(target) && WorkerTargetToEnemyDict[target] == this)
			{
				WorkerTargetToEnemyDict.Remove(target);
			}
		}

		private void OnDestroy()
		{
			if (!WorkerTargetToEnemyDict.ContainsValue(this))
			{
				return;
			}
			
			// Only the first claim held by this wolf is removed.
			var kv = WorkerTargetToEnemyDict.FirstOrDefault(pair => pair.Value == this);
			var key = kv.Key;
			WorkerTargetToEnemyDict.Remove(key);
		}
	}
}
