/*
 * Walks the captured doe to the door point, marks the PUMPKIN_COACH award completed, and makes the
 * doe invisible and disabled. The award is set only after the walk returns.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class KireneanDoeCapturedState : BaseState
    {
        private readonly KireneanDoe _doe;

       public KireneanDoeCapturedState(KireneanDoe doe)
        {
            _doe = doe;
        }

        public override IEnumerator Tick()
        {
            yield return _doe.MoveToPoint(CLevelController.Instance.GetUnitController().DoorPoint, true);
            GameController.Instance.GetAwardsController().SetAwardCompleted(AwardType.PUMPKIN_COACH);
            _doe.StateMachine.SetState(new InvisibleDisabledState(_doe));
        }
    }
}
