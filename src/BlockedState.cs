namespace game
{
    /// <summary>
    /// The worker waits where it is while the road home is dangerous; once a road-danger change
    /// leaves it clear, the worker goes idle again.
    /// </summary>
    public class BlockedState : BaseState
    {
        private readonly IWorker _worker;

        public BlockedState(IWorker worker)
        {
            _worker = worker;
        }

        public override void OnStateEnter()
        {
            _worker.CharacterController.StopMoving();
            _worker.CharacterController.RotateFace();
            CLevelController.Instance.OnRoadDangerChange.AddListener(OnRoadDangerChange);
        }

        public override void OnStateExit()
        {
            CLevelController.Instance.OnRoadDangerChange.RemoveListener(OnRoadDangerChange);
        }

        private void OnRoadDangerChange()
        {
            if (CWaypoints.Instance.GetRoadDangerousPoint(_worker.CharacterController.CurrentRoadPoint, _worker.HomePoint) == null)
            {
                _worker.StateMachine.SetState(new IdleState(_worker));
            }
        }
    }
}
