using System;
using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    public class StateTransition
    {
        public StateInfo State => throw new NotImplementedException();
        public UnityEvent<StateTransition> OnTransitionFinished => throw new NotImplementedException();
        public float Progress => throw new NotImplementedException();
        public bool Finished => throw new NotImplementedException();
        public void ResetProgress()
        {
            throw new NotImplementedException();
        }
        public void AddNormalizedProgress(float delta)
        {
            throw new NotImplementedException();
        }
    }
}
