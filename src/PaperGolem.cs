/*
 * Character that, on Start, snaps each Graph point to its nearest road point and walks to the last
 * one. With no graph or no points it stays in EmptyState. Its start rotation is set afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    public class PaperGolem : CharacterController
    {
        public readonly List<Point> MoveWaypoints = new List<Point>();

        private void Start()
        {
            Graph graph = GetComponent<Graph>();

            if (graph != null && graph.Points.Count > 0)
            {
                if (graph != null)
                    graph.Points.ForEach(
                        p => MoveWaypoints.Add(CWaypoints.Instance.GetNearPoint(transform.TransformPoint(p.Point))));
                StateMachine.SetState(new MoveToPointState(this, MoveWaypoints.Last()));
            }
            else
            {
                StateMachine.SetState(new EmptyState());
            }
                
            StartRotation = Quaternion.Euler(0, -90, 35.7f);
        }
    }
}
