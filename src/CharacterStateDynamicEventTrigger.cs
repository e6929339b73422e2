/*
 * Polls the unit controller for a worker of the given type whose current state matches
 * StateClassName. On the first match it records that worker's character object for arrows, fires
 * and stops polling. Polling starts only after Init and runs every CheckTimeout seconds.
 */
using UnityEngine;

namespace game
{
    public class CharacterStateDynamicEventTrigger : GameEventTrigger
    {
        public float CheckTimeout = 1f;
        public E_PEOPLE_TYPE Type;
        public string StateClassName;
        
        private bool _isActive;
        private float _timePassed;
        private CUnitController _uc;

        public override void Init()
        {
            _uc = CUnitController.Instance;
            _isActive = true;
        }

        private void Update()
        {
            if (!_isActive)
            {
                return;
            }
            
            _timePassed += Time.deltaTime;
            if (_timePassed >= CheckTimeout)
            {
                _timePassed = 0;
                Check();
            }
        }

        public override bool CheckIfTriggered()
        {
            if (IsTriggered)
            {
                return true;
            }
            
            // Checking here as well lets a hint see a match between polls.
            Check();
            return base.CheckIfTriggered();
        }

        private void Check()
        {
            // GetType().ToString() gives the namespace-qualified type name, so StateClassName must
            // include the namespace.
            var targetWorker = _uc.GetWorkers().Find(w =>
                w.WorkerType == Type && w.StateMachine.CurrentState?.GetType().ToString() == StateClassName);

            if (targetWorker != null)
            {
                DynamicObject = targetWorker.CharacterController.gameObject;
                Trigger();
                _isActive = false;
            }
        }
    }
}
