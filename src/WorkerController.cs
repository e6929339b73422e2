using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using game;

namespace Interactable
{
    /// <summary>
    /// Takes the workers arriving at the InteractableObject beside it and runs their work over the
    /// state's WorkTime; no further click is taken while workers are here.
    /// </summary>
    public class WorkerController : MonoBehaviour
    {
        protected InteractableObject Self { get; private set; }

        /// <summary>
        /// Clicked and waiting for its worker; cleared when the worker arrives or on cancel.
        /// </summary>
        protected bool IsWorkTarget
        {
            get => Self.IsWorkTarget;
            set => Self.IsWorkTarget = value;
        }

        protected List<IWorker> Workers { get; } = new List<IWorker>();
        protected Coroutine WorkCoroutine { get; set; }

        private void Awake()
        {
            Self = GetComponent<InteractableObject>();
            Self.InteractionAllowedChecks.Add(() => Workers.Count == 0);
        }

        internal void WorkerArrived(IWorker worker)
        {
            OnWorkerArrived(worker);
        }

        /// <summary>
        /// Advances the current state by time while its workers stay.
        /// </summary>
        protected IEnumerator WorkInProgress()
        {
            StateInfo state = Self.CurrentStateData;
            while (Workers.Count > 0)
            {
                state.TriggerAnimationSync();
                yield return null;
            }

            WorkCoroutine = null;
        }

        /// <summary>
        /// Sends the workers off, with the bag given to each when there is one.
        /// </summary>
        internal void ReleaseWorkers(ResourceList bag)
        {
            foreach (IWorker worker in Workers.ToArray())
            {
                if (bag != null)
                {
                    worker.Bag = bag.Copy();
                }

                ((AbstractWorker)worker).StopWorking();
            }

            Workers.Clear();
        }

        protected virtual void OnWorkerArrived(IWorker worker)
        {
            IsWorkTarget = false;
            Workers.Add(worker);
            worker.StateMachine.SetState(new WorkingState(worker, Self));
            WorkCoroutine = StartCoroutine(WorkInProgress());
        }
    }
}
