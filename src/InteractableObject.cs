using System;
using System.Collections.Generic;
using UnityEngine;
using game;

namespace Interactable
{
    public class InteractableObject : MonoBehaviour, IWorkerTarget
    {
        public Point RoadPoint => throw new NotImplementedException();
        public StateInfo CurrentStateData => throw new NotImplementedException();
        public StatesApi StatesApi => throw new NotImplementedException();
        public HitImage MainImage => throw new NotImplementedException();
        public IMouseEvents MouseEvents => throw new NotImplementedException();
        public E_PEOPLE_TYPE RequiredWorkerType => throw new NotImplementedException();
        public float DangerWeight { get; set; }
        public List<Func<bool>> InteractionAllowedChecks => throw new NotImplementedException();
        public List<VoidDelegate> HandleInteractionDelegates => throw new NotImplementedException();
        public List<VoidDelegate> CancelInteractionDelegates => throw new NotImplementedException();
        public void CancelInteraction()
        {
            throw new NotImplementedException();
        }
        public void ResetMe()
        {
            throw new NotImplementedException();
        }
        public void EnableInteracation()
        {
            throw new NotImplementedException();
        }
        public void DisableInteracation()
        {
            throw new NotImplementedException();
        }
        public void ActivateManualTimeState()
        {
            throw new NotImplementedException();
        }
        public void OnWorkerArrived(IWorker worker)
        {
            throw new NotImplementedException();
        }
        GameObject IWorkerTarget.gameObject => gameObject;
    }
}
