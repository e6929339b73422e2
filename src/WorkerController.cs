using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using game;

namespace Interactable
{
    public class WorkerController : MonoBehaviour
    {
        protected InteractableObject Self => throw new NotImplementedException();
        protected bool IsWorkTarget { get; set; }
        protected List<IWorker> Workers => throw new NotImplementedException();
        protected Coroutine WorkCoroutine { get; set; }
        protected IEnumerator WorkInProgress() => throw new NotImplementedException();
        protected virtual void OnWorkerArrived(IWorker worker)
        {
            throw new NotImplementedException();
        }
    }
}
