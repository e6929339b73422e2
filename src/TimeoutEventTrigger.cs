/*
 * Fires once Timeout seconds have passed since the component's first Update. Later frames call
 * Trigger again, which does nothing once latched.
 */
using UnityEngine;

namespace game
{
    public class TimeoutEventTrigger : GameEventTrigger
    {
        public float Timeout;
        
        private float _timePassed;

        private void Update()
        {
            _timePassed += Time.deltaTime;
            if (_timePassed >= Timeout)
            {
                Trigger();
            }
        }
    }
}
