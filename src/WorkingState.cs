/*
 * Keeps a worker busy at its target. Entry stops the worker, faces it toward the target and plays
 * the animation that the target's current state data picks for this worker type. It also forwards
 * the controller's animation sync events to that state data. Exit removes the listener and makes
 * the worker visible.
 */
namespace game;

public class WorkingState : BaseState
{
    private readonly IWorker _worker;
    private readonly Interactable.InteractableObject _target;

    public WorkingState(IWorker worker, Interactable.InteractableObject target)
    {
        _worker = worker;
        _target = target;
    }

    public override void OnStateEnter()
    {
        _worker.CharacterController.StopMoving();
        _worker.CharacterController.SetDirection(_target.transform.position);
        _worker.CharacterController.PlayAnimation(_target.CurrentStateData.GetAnimationByWorkerType(_worker.WorkerType));
        _worker.CharacterController.AnimationSyncEvent.AddListener(ProcessAnimationSync);
    }

    public override void OnStateExit()
    {
        _worker.CharacterController.AnimationSyncEvent.RemoveListener(ProcessAnimationSync);
        _worker.CharacterController.IsVisible = true;
    }

    private void ProcessAnimationSync()
    {
        // CurrentStateData is read at each event and not cached, so a sync reaches whatever state
        // the target is in at that moment.
        _target.CurrentStateData.TriggerAnimationSync();
    }
}
