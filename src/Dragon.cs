/*
 * Starts a dragon according to its behaviour type. FLYING crosses the camera view diagonally in
 * DragonFlyState, from just beyond the lower-left corner to just beyond the upper-right. CAGED
 * sleeps and IDLE simply idles. WakeUp sets the WakeUp trigger, waits 2 s, then flies from the
 * dragon's current position to the same upper-right exit.
 */
using UnityEngine;

namespace game
{
    public class Dragon : CharacterController
    {
        public enum DragonBehaviorType
        {
            FLYING,
            CAGED,
            IDLE
        }
            
        public DragonBehaviorType Type;
        public DragonType Size;
        public GameObject BoxesHolder;

        private void Start()
        {
            if (Type == DragonBehaviorType.FLYING)
            {
                StartRotation = Quaternion.Euler(0f, -90f, 35.7f);
                // Viewport values of -0.1 and 1.1 lie 10% outside the main camera's view, so the
                // flight starts and ends off-screen.
                Vector3 from = Camera.main.ViewportToWorldPoint(new Vector3(-.1f, -.1f));
                Vector3 to = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 1.1f));
                StateMachine.SetState(new DragonFlyState(this, from, to));
            } else if (Type == DragonBehaviorType.CAGED)
            {
                StateMachine.SetState(new EmptyState());
                PlayAnimation("sleep");
            } else if (Type == DragonBehaviorType.IDLE)
            {
                StateMachine.SetState(new EmptyState());
            }
        }

        public void WakeUp()
        {
            StartCoroutine(WakeUpCoroutine());
        }

        public void FlyState()
        {
            // The flying rotation is set before the flight so that SetDirection faces correctly.
            StartRotation = Quaternion.Euler(0f, -90f, 35.7f);
            Vector3 from = transform.position;
            Vector3 to = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 1.1f));
            StateMachine.SetState(new DragonFlyState(this, from, to));
        }
        
        private System.Collections.IEnumerator WakeUpCoroutine()
        {
            Animator.SetTrigger("WakeUp");
            // The 2 s wait gives the wake-up animation time to play before the flight begins.
            yield return new WaitForSeconds(2f);
            FlyState();
        }
    }
}
