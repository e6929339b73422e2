/*
 * Idles until Move is called, then walks to the road point nearest TargetPoint, passing Delay to
 * MoveToPointState. Start sets StandIdleState only when no state was assigned earlier.
 */
using UnityEngine;

namespace game
{
    public class Mover : CharacterController
    {
        public GameObject TargetPoint;

        public float Delay;

        private void Start()
        {
            StartRotation = Quaternion.Euler(0, -90, 35.7f);
            if (StateMachine.CurrentState == null)
            {
                StateMachine.SetState(new StandIdleState(this));
            }
        }

        public void Move()
        {
            StateMachine.SetState(new MoveToPointState(this, CWaypoints.Instance.GetNearPoint(TargetPoint.transform.position), Delay, false));
        }
    }
}
