/*
 * Progress adds up the deltas it is given and is capped at 1. The finished event fires when
 * Progress first reaches 1, and further additions are ignored until ResetProgress sets it back to
 * 0.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Interactable
{
    /// <summary>
    /// The work of one state, from 0 to 1; reaching 1 finishes it and the object moves on.
    /// </summary>
    public class StateTransition
    {
        public StateTransition(StateInfo state)
        {
            State = state;
        }

        public StateInfo State { get; }
        public UnityEvent<StateTransition> OnTransitionFinished { get; } = new UnityEvent<StateTransition>();
        public float Progress { get; private set; }
        public bool Finished => Progress >= 1f;

        public void ResetProgress()
        {
            Progress = 0f;
        }

        public void AddNormalizedProgress(float delta)
        {
            // This guard keeps the event from firing a second time.
            if (Finished)
            {
                return;
            }

            // For example, 0.8 plus 0.5 is capped at 1, which finishes the work.
            Progress = Mathf.Min(1f, Progress + delta);
            if (Finished)
            {
                OnTransitionFinished.Invoke(this);
            }
        }
    }
}
