/*
 * Holds a character's current BaseState. SetState exits the old state, stops its tick coroutine
 * and enters the new one. Unless OnStateEnter has already switched to yet another state, it then
 * starts the new state's Tick a frame later and raises OnStateChanged. EmptyState is the
 * do-nothing state used for idling.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace game
{
    public class CharacterStateMachine : MonoBehaviour
    {
        [HideInInspector]
        public UnityEvent OnStateChanged = new UnityEvent();
        public BaseState CurrentState { get; private set; }
        
        private Coroutine _currentStateCoroutine;
        
        public void SetState(BaseState state)
        {
            if (state == null)
            {
                Debug.LogError($"{gameObject.name}: CharacterStateMachine::SetState - null received.");
                return;
            }
            Debug.Log($"{gameObject.name}: Switching state from {CurrentState?.GetType()} to {state.GetType()}. (Frame: {Time.frameCount})");
            // The old state exits before its tick stops, so OnStateExit runs while its coroutine
            // is still registered.
            CurrentState?.OnStateExit();
            if (_currentStateCoroutine != null)
            {
                StopCoroutine(_currentStateCoroutine);
                _currentStateCoroutine = null;
            }
            CurrentState = state;
            CurrentState.OnStateEnter();
            // OnStateEnter may call SetState itself. In that case CurrentState is different here,
            // and the inner call has already started the tick and raised the event.
            if (CurrentState == state)
            {   
                _currentStateCoroutine = StartCoroutine(StateTick());
                OnStateChanged.Invoke();
            }
        }

        private IEnumerator StateTick()
        {
            // Tick begins on the next frame, not inside SetState. Tick is yielded inside this
            // coroutine, so stopping the handle in SetState also ends the state's Tick.
            yield return null;
            yield return CurrentState.Tick();
        }
    }

    /// <summary>
    /// Uses BaseState's default enter, exit and tick.
    /// </summary>
    public class EmptyState : BaseState
    {
    }
}
