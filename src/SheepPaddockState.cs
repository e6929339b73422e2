namespace game
{
    /// <summary>
    /// The sheep stands in its paddock and keeps it taken, so no other sheep is sent there.
    /// </summary>
    public class SheepPaddockState : BaseState
    {
        private readonly Sheep _sheep;
        private readonly SheepPaddock _paddock;

        public SheepPaddockState(Sheep sheep, SheepPaddock paddock)
        {
            _sheep = sheep;
            _paddock = paddock;
        }

        public override void OnStateEnter()
        {
            _paddock.WouldBeOccupied = true;
            _sheep.StopMoving();
            _sheep.RotateFace();
        }
    }
}
