/*
 * Entering sets run speed, plays the order sound if the config has one and joins the target's
 * cancel list. The coroutine then waits for the whole flight before calling OnWorkerArrived, and a
 * cancel before landing sends the worker to its default state instead.
 */
using System.Collections;

namespace game
{
    /// <summary>
    /// Flying counterpart of MovingToWorkState: flies straight to the target, ignoring road danger,
    /// then reports arrival.
    /// </summary>
    public class FlyingToWork : BaseState
    {
        private readonly IWorker _worker;
        private readonly IWorkerTarget _target;

        public FlyingToWork(IWorker worker, IWorkerTarget target)
        {
            _worker = worker;
            _target = target;
        }

        public override IEnumerator Tick()
        {
            yield return _worker.CharacterController.FlyToPoint(_target.RoadPoint);
            _target.OnWorkerArrived(_worker);
        }

        public override void OnStateEnter()
        {
            _worker.SetSpeedMode(WorkerSpeedMode.RUN);
            if (_worker.Config.OrderReceivedSound != null)
            {
                GameController.Instance.GetSoundManager().PlayOneShotSound(_worker.Config.OrderReceivedSound);
            }

            // Only a cancel that comes while this state is current reaches the worker.
            _target.CancelInteractionDelegates.Add(OnInteractionCanceled);
        }

        public override void OnStateExit()
        {
            // This pairs with the Add on enter. InteractableObject.CancelInteraction runs a copy
            // of this list, so removing here while it runs is allowed.
            _target.CancelInteractionDelegates.Remove(OnInteractionCanceled);
        }

        private void OnInteractionCanceled()
        {
            _worker.ToDefaultState();
        }
    }
}
