/*
 * Links worker assignment to the doe. An arriving worker goes into WorkingState and puts the doe
 * into KireneanDoeAttackedState. Any new state of the interactable sends the doe back through
 * KireneanDoeMoveBackState.
 */
using Interactable;

namespace game
{
    public class KirenianDoeWorkerController : WorkerController
    {
        private KireneanDoe _doe;

        private void Start()
        {
            _doe = GetComponent<KireneanDoe>();
            Self.StatesApi.OnNewCurrentState.AddListener((stateInfo) =>
            {
                _doe.StateMachine.SetState(new KireneanDoeMoveBackState(_doe));
            });
        }

        protected override void OnWorkerArrived(IWorker worker)
        {
            IsWorkTarget = false;
            Workers.Add(worker);
            worker.StateMachine.SetState(new WorkingState(worker, Self));
            _doe.StateMachine.SetState(new KireneanDoeAttackedState(_doe, worker));
            WorkCoroutine = StartCoroutine(WorkInProgress());
        }
    }
}
