/*
 * Animator state behaviour that gives each instance one random playback speed between minSpeed and
 * maxSpeed, drawn once in Awake and written to speed each time the state is entered. While the
 * state runs, it sets transitionIndex to 1 every frame.
 */
using UnityEngine;

namespace game
{
    public class StartRandomSetting : StateMachineBehaviour
    {
        public float minSpeed = 0.9f;
        public float maxSpeed = 1.2f;
        
        float _speed;

        void Awake()
        {
            _speed = Random.Range(minSpeed, maxSpeed);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetFloat("speed", _speed);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetInteger("transitionIndex", 1);
        }
    }
}
