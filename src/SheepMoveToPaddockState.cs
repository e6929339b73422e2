using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Sheep walks to a paddock and holds its place there until it arrives.
    /// </summary>
    public class SheepMoveToPaddockState : BaseState
    {
        private readonly Sheep _sheep;
        private readonly SheepPaddock _sheepPaddock;

        public SheepMoveToPaddockState(Sheep sheep, SheepPaddock sheepPaddock)
        {
            _sheep = sheep;
            _sheepPaddock = sheepPaddock;
        }

        public override IEnumerator Tick()
        {
            // Clicks are turned off during the delay and the walk, and turned back on when the
            // sheep leaves this state, on arrival or cut short.
            _sheep.InteractableObject.MouseEvents.IsInteractionDisabled = true;
            yield return new WaitForSeconds(1);
            yield return _sheep.MoveToPoint(_sheepPaddock.Position, true);
            _sheep.StateMachine.SetState(new SheepPaddockState(_sheep, _sheepPaddock));
        }

        public override void OnStateExit()
        {
            // The reservation is always cleared on exit, including when the walk is cut short.
            _sheepPaddock.WouldBeOccupied = false;
            _sheep.InteractableObject.MouseEvents.IsInteractionDisabled = false;
        }

        public override void OnStateEnter()
        {
            // The paddock is marked as taken on entry so no other sheep is sent there meanwhile.
            _sheepPaddock.WouldBeOccupied = true;
        }
    }
}
