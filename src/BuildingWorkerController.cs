using System;
using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    public class BuildingWorkerController : WorkerController
    {
        public UnityEvent OnBuildingWorkStarted => throw new NotImplementedException();
        public UnityEvent OnBuildingWorkStopped => throw new NotImplementedException();
    }
}
