namespace game
{
    /// <summary>
    /// The worker stays hidden inside a building while its BuildingWorkerController works.
    /// </summary>
    public class BuildingWorkingState : BaseState
    {
        private readonly IWorker _worker;

        public BuildingWorkingState(IWorker worker)
        {
            _worker = worker;
        }

        public override void OnStateEnter()
        {
            _worker.CharacterController.StopMoving();
            _worker.CharacterController.IsVisible = false;
        }

        public override void OnStateExit()
        {
            _worker.CharacterController.IsVisible = true;
        }
    }
}
