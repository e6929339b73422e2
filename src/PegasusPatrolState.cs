/*
 * Patrols the pegasus at PatrolSpeed, back and forth along its waypoints. Once it has been fed,
 * the pegasus instead goes to the first waypoint, stops and turns. The current index and direction
 * live on the Pegasus, so a new patrol state continues where the last one stopped.
 */
using System.Collections;
using UnityEngine;

namespace game
{
    public class PegasusPatrolState : BaseState
    {
        private readonly Pegasus _pegasus;

        public PegasusPatrolState(Pegasus pegasus)
        {
            _pegasus = pegasus;
        }

        public override IEnumerator Tick()
        {
            // A fed pegasus skips the patrol loop. This coroutine then ends without changing
            // state.
            if (_pegasus.IsFeeded)
            {
                yield return _pegasus.MoveToPoint(_pegasus.MoveWaypoints[0], true);
                _pegasus.StopMoving();
                _pegasus.RotateFace();
                yield break;
            }

            while (true)
            {
                yield return _pegasus.MoveToPoint(_pegasus.MoveWaypoints[_pegasus.CurrentMoveIndex], true);
                
                if (_pegasus.InverseMoveDirection)
                {
                    _pegasus.CurrentMoveIndex--;
                }
                else
                {
                    _pegasus.CurrentMoveIndex++;
                }

                // The direction flips at index 0 and at the last index. With 4 points the visits
                // run 0, 1, 2, 3, then 2, 1, 0, then forward again.
                if (_pegasus.CurrentMoveIndex == 0 || _pegasus.CurrentMoveIndex >= _pegasus.MoveWaypoints.Count - 1)
                {
                    _pegasus.InverseMoveDirection = !_pegasus.InverseMoveDirection;
                }
            }
        }

        public override void OnStateEnter()
        {
            _pegasus.Speed = _pegasus.PatrolSpeed;
        }
    }
}
