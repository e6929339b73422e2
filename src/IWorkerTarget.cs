/*
 * A worker is sent to RoadPoint, and OnWorkerArrived then hands the worker over.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public interface IWorkerTarget
    {
        GameObject gameObject { get; }
        Point RoadPoint { get; }
        List<VoidDelegate> CancelInteractionDelegates { get; }
        void CancelInteraction();
        void OnWorkerArrived(IWorker worker);
    }
}
