/*
 * Moves a robbed caravan to its endpoint at speed 4, then switches it to InvisibleDisabledState.
 * Speed is raised on entry, and ResetSpeed is called on exit, which also happens when the state is
 * left before the endpoint is reached.
 */
using System.Collections;

namespace game
{
    public class CamelCaravanRobbedState : BaseState
    {
        private readonly CamelCaravan _camelCaravan;

        public CamelCaravanRobbedState(CamelCaravan camelCaravan)
        {
            this._camelCaravan = camelCaravan;
        }

        public override IEnumerator Tick()
        {
            yield return this._camelCaravan.MoveToPoint(this._camelCaravan.CaravanEndpoint, false);
            _camelCaravan.StateMachine.SetState(new InvisibleDisabledState(_camelCaravan));
        }

        public override void OnStateEnter()
        {
            _camelCaravan.Speed = 4f;
        }

        public override void OnStateExit()
        {
            _camelCaravan.ResetSpeed();
        }
    }
}
