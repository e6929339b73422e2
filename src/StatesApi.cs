using System.Collections.Generic;
using UnityEngine.Events;

namespace Interactable
{
    /// <summary>
    /// The chain of an interactable's states: the current one, moving on, and the events of both.
    /// </summary>
    public class StatesApi
    {
        private readonly List<StateInfo> _states;

        public StatesApi(List<StateInfo> states)
        {
            _states = states;
        }

        /// <summary>
        /// Null once all states are finished.
        /// </summary>
        public StateInfo CurrentStateData { get; private set; }

        public UnityEvent OnAllStatesFinished { get; } = new UnityEvent();
        public UnityEvent<StateInfo> OnNewCurrentState { get; } = new UnityEvent<StateInfo>();
        public UnityEvent<StateTransition> OnStateTransitionStarted { get; } = new UnityEvent<StateTransition>();

        public StateInfo GetStateByName(string stateName) => _states.Find(s => s.StateName == stateName);

        public void SetStateByName(string stateName)
        {
            SetState(GetStateByName(stateName));
        }

        /// <summary>
        /// Makes the state current with no progress; a time state that starts by itself begins at
        /// once. Null ends the chain.
        /// </summary>
        internal void SetState(StateInfo state)
        {
            CurrentStateData = state;
            if (state == null)
            {
                OnAllStatesFinished.Invoke();
                return;
            }

            state.Restart();
            OnNewCurrentState.Invoke(state);
            if (CurrentStateData == state && state.IsTimeState() && !state.ManualStart)
            {
                StartTransition();
            }
        }

        internal void MoveNext()
        {
            StateInfo current = CurrentStateData;
            int next = _states.IndexOf(current) + 1;
            SetState(!string.IsNullOrEmpty(current.NextState) ? GetStateByName(current.NextState)
                : next < _states.Count ? _states[next] : null);
        }

        internal void StartTransition()
        {
            CurrentStateData.Begin();
            OnStateTransitionStarted.Invoke(CurrentStateData.Transition);
        }
    }
}
