/*
 * Walks a camel along its own waypoint list at speed 1. Before each leg it checks whether the road
 * from its current road point to the next one is dangerous. On danger it highlights the blocking
 * objects red, retreats to the nearest rest position if one exists, then stops, turns and drops
 * into EmptyState. When every leg completes, the escort award gains one point of progress and the
 * camel becomes invisible and disabled. Progress is kept in CurrentWaypointIndex on the CamelRoad,
 * so a new instance of this state continues from the last index reached.
 */
using System.Linq;
using Interactable;
using UnityEngine;
using System.Collections;

namespace game
{
    public class CamelMoveState : BaseState
    {
        private readonly CamelRoad _camelRoad;

        private CWaypoints _road;

        public CamelMoveState(CamelRoad camelRoad)
        {
            this._camelRoad = camelRoad;
            this._road = CWaypoints.Instance;
        }

        public override IEnumerator Tick()
        {
            // The loop runs while a next waypoint exists. With 4 waypoints and index 0, legs go to
            // indices 1, 2 and 3, and the loop ends once the index is 3.
            while (_camelRoad.CurrentWaypointIndex < this._camelRoad.MoveWaypoints.Count - 1)
            {
                Point nextCamelPoint = this._camelRoad.MoveWaypoints[this._camelRoad.CurrentWaypointIndex + 1];
                // Camel waypoints are snapped to the nearest shared road point, so the danger
                // check and the move both work on road points.
                Point nextRoadPoint = this._road.GetNearPoint(nextCamelPoint.Position);
                Point dangerousPoint = this._road.GetRoadDangerousPoint(this._camelRoad.CurrentRoadPoint, nextRoadPoint, false);
                if (dangerousPoint != null)
                {
                    // Picks the rest position closest to the current road point. When
                    // RestWaypoints is empty, FirstOrDefault yields Vector3.zero.
                    Vector3 closestReststPointPosition = this._camelRoad.RestWaypoints
                        .OrderBy(p => Vector3.Distance(p, this._camelRoad.CurrentRoadPoint.Position))
                        .FirstOrDefault();

                    foreach (InteractableObject obj in dangerousPoint.Objects)
                    {
                        obj.MainImage.HighlightRed();
                    }

                    // Vector3.zero counts as having no rest position, so the camel stops and turns
                    // where it stands.
                    if (closestReststPointPosition == Vector3.zero)
                    {
                        this._camelRoad.StopMoving();
                        this._camelRoad.RotateFace();
                        this._camelRoad.StateMachine.SetState(new EmptyState());
                        yield break;
                    }

                    yield return this._camelRoad.MoveStraightToPoint(closestReststPointPosition, false);
                    this._camelRoad.StopMoving();
                    this._camelRoad.RotateFace();
                    this._camelRoad.StateMachine.SetState(new EmptyState());
                    yield break;
                }

                // The index is advanced before the move, so it already names the leg's target. The
                // second argument is true for every leg except the final one.
                this._camelRoad.CurrentWaypointIndex++;
                yield return this._camelRoad.MoveToPoint(nextRoadPoint,
                    this._camelRoad.CurrentWaypointIndex != this._camelRoad.MoveWaypoints.Count - 1);
            }
            GameController.Instance.GetAwardsController().AddAwardCollectableProgress(AwardCollectableType.ESCORT_X_CARAVANS, 1);
            this._camelRoad.StateMachine.SetState(new InvisibleDisabledState(this._camelRoad));
        }

        public override void OnStateEnter()
        {
            _camelRoad.Speed = 1f;
        }
    }
}
