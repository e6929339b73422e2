/*
 * Keeps track of workers captured by a goblin base and lets the player free them by completing the
 * base's interaction. Start stores a copy of the current state's price and subscribes FreeWorkers
 * to that state's transition finishing. Clicks start disabled. AddCapturedWorker shows the icon,
 * raises OnWorkerCaptured and enables clicks. If no workers of type E_WORKER remain in the unit
 * controller, it also makes freeing cost nothing. FreeWorkers puts every captured worker into
 * WorkerFreedFromCaveState, restores the stored price and clears the list.
 */
using System.Collections.Generic;
using Interactable;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class GoblinBase : MonoBehaviour
    {
        public GameObject WorkerIcon;
        public UnityEvent OnWorkerCaptured = new UnityEvent();

        readonly List<IWorker> _capturedWorkers = new List<IWorker>();

        IMouseEvents _mouseEvents;
        InteractableObject _interactableObject;
        ResourceList _freeWorkersPrice;

        void Start()
        {
            _mouseEvents = GetComponent<IMouseEvents>();
            _interactableObject = GetComponent<InteractableObject>();
            // The copy keeps the original price so FreeWorkers can restore it after a capture has
            // made freeing free.
            _freeWorkersPrice = _interactableObject.StatesApi.CurrentStateData.Price.Resources.Copy();
            _mouseEvents.IsInteractionDisabled = true;
            _interactableObject.StatesApi.CurrentStateData.Transition.OnTransitionFinished.AddListener(_ => FreeWorkers());
        }

        public void FreeWorkers()
        {
            WorkerIcon.SetActive(false);
            _mouseEvents.IsInteractionDisabled = true;
            _capturedWorkers.ForEach(w => { w.StateMachine.SetState(new WorkerFreedFromCaveState(w)); });
            _interactableObject.StatesApi.CurrentStateData.Price.Resources = _freeWorkersPrice;
            _capturedWorkers.Clear();
        }

        public void AddCapturedWorker(IWorker worker)
        {
            WorkerIcon.SetActive(true);
            OnWorkerCaptured.Invoke();
            _capturedWorkers.Add(worker);
            _mouseEvents.IsInteractionDisabled = false;

            if (CLevelController.Instance.GetUnitController().GetWorkers(E_PEOPLE_TYPE.E_WORKER).Count == 0)
            {
                _interactableObject.StatesApi.CurrentStateData.Price.Resources = new ResourceList();
            }
        }
    }
}
