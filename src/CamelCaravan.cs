/*
 * Runs a repeating caravan. The camel starts in CamelCaravanState. Once every interaction state of
 * its InteractableObject finishes, it records award progress and switches to
 * CamelCaravanRobbedState. Each time the state machine enters InvisibleDisabledState while
 * caravans remain, the camel is moved to its start point, its interactable is reset and it idles.
 * Update then counts _caravanTimeout before putting it back into CamelCaravanState. The start
 * point and endpoint are snapped to the nearest waypoints once, in Start.
 */
using Interactable;
using UnityEngine;

namespace game
{
    public class CamelCaravan : CharacterController
    {
        public Point CaravanEndpoint { get; private set; }
        public Point CaravanStartPoint { get; private set; }
        
        [SerializeField] 
        private float _caravanTimeout;
        [SerializeField] 
        private int _caravansCount;
        [SerializeField] 
        private Transform _caravanEndpoint;
        
        private InteractableObject _interactableObject;
        private float _timePassed = 0;
        private bool _isTimeoutActive = false;

        private void Start()
        {
            _interactableObject = GetComponent<InteractableObject>();
            // Interaction needs the exact CamelCaravanState type (a subclass would not pass) and a
            // free worker of the type the interactable requires.
            _interactableObject.InteractionAllowedChecks.Add(()=>
            {
                bool hasFreeWorker = CLevelController.Instance.GetUnitController()
                    .GetFreeWorkerByType(_interactableObject.RequiredWorkerType) != null;
                return StateMachine.CurrentState.GetType() == typeof(CamelCaravanState) && hasFreeWorker;
            });
            // Starting an interaction parks the camel in EmptyState. Cancelling it puts the camel
            // back into a fresh CamelCaravanState.
            _interactableObject.HandleInteractionDelegates.Add(() => StateMachine.SetState(new EmptyState()));
            _interactableObject.CancelInteractionDelegates.Add(() => StateMachine.SetState(new CamelCaravanState(this)));
            _interactableObject.StatesApi.OnAllStatesFinished.AddListener(SetCaravanRobbedState);
            
            CaravanEndpoint = CWaypoints.Instance.GetNearPoint(_caravanEndpoint.position);
            CaravanStartPoint = CWaypoints.Instance.GetNearPoint(transform.position);

            StateMachine.SetState(new CamelCaravanState(this));
            StateMachine.OnStateChanged.AddListener(() =>
            {
                // Each respawn uses up one caravan. With _caravansCount 3 the camel comes back
                // three times; once the count is 0 it stays in InvisibleDisabledState.
                if (StateMachine.CurrentState.GetType() == typeof(InvisibleDisabledState) && _caravansCount > 0)
                {
                    SetCurrentPosition(CaravanStartPoint.Position);
                    _interactableObject.ResetMe();
                    // Leaving InvisibleDisabledState makes the camel visible and re-enables this
                    // component. Update only runs while the component is enabled, so this step is
                    // what lets the timeout tick.
                    StateMachine.SetState(new EmptyState());
                    _isTimeoutActive = true;
                    _caravansCount--;
                }
            });
        }

        private void Update()
        {
            if (_isTimeoutActive)
            {
                // The timer only grows while a respawn wait is active. It is reset to 0 when it
                // fires, so with _caravanTimeout 5 the caravan restarts about 5 s after each
                // respawn.
                _timePassed += Time.deltaTime;
            }
            
            if (_isTimeoutActive && _timePassed >= _caravanTimeout)
            {
                _isTimeoutActive = false;
                _timePassed = 0;
                StateMachine.SetState(new CamelCaravanState(this));
            }
        }

       public void SetCaravanRobbedState()
       {
          // Each robbed caravan adds 1 to the ROB_X_CARAVANS award progress.
          GameController.Instance.GetAwardsController().AddAwardCollectableProgress(AwardCollectableType.ROB_X_CARAVANS, progressAmount:1);
          
          StateMachine.SetState(new CamelCaravanRobbedState(this));
       }
    }
}
