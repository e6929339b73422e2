/*
 * Moves the caravan to its endpoint at its current speed, then switches it to
 * InvisibleDisabledState. StopMoving runs on exit, including when another state takes over before
 * the endpoint is reached.
 */
using System.Collections;

namespace game
{
    public class CamelCaravanState : BaseState
    {
        private readonly CamelCaravan _camelCaravan;

        public CamelCaravanState(CamelCaravan camelCaravan)
        {
            this._camelCaravan = camelCaravan;
        }

        public override IEnumerator Tick()
        {
            yield return this._camelCaravan.MoveToPoint(this._camelCaravan.CaravanEndpoint, false);
            _camelCaravan.StateMachine.SetState(new InvisibleDisabledState(_camelCaravan));
        }

        public override void OnStateExit()
        {
            _camelCaravan.StopMoving();
        }
    }
}
