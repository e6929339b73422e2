/*
 * Handles a worker arriving at a building: the building stops being a work target, records the
 * worker, puts it in BuildingWorkingState and runs the inherited WorkInProgress between the start
 * and stop events.
 */
using System.Collections;
using UnityEngine.Events;
using game;

namespace Interactable
{
    /// <summary>
    /// A building its worker goes into: hidden inside while the state's work runs.
    /// </summary>
    public class BuildingWorkerController : WorkerController
    {
        public UnityEvent OnBuildingWorkStarted { get; } = new UnityEvent();
        public UnityEvent OnBuildingWorkStopped { get; } = new UnityEvent();

        protected override void OnWorkerArrived(IWorker worker)
        {
            IsWorkTarget = false;
            Workers.Add(worker);
            // Entering this state hides the worker until the state is left.
            worker.StateMachine.SetState(new BuildingWorkingState(worker));
            OnBuildingWorkStarted.Invoke();
            WorkCoroutine = StartCoroutine(Work());
        }

        private IEnumerator Work()
        {
            yield return WorkInProgress();
            OnBuildingWorkStopped.Invoke();
        }
    }
}
