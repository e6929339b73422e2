using System;
using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    public class StatesApi
    {
        public StateInfo CurrentStateData => throw new NotImplementedException();
        public UnityEvent OnAllStatesFinished => throw new NotImplementedException();
        public UnityEvent<StateInfo> OnNewCurrentState => throw new NotImplementedException();
        public UnityEvent<StateTransition> OnStateTransitionStarted => throw new NotImplementedException();
        public StateInfo GetStateByName(string stateName) => throw new NotImplementedException();
        public void SetStateByName(string stateName)
        {
            throw new NotImplementedException();
        }
    }
}
