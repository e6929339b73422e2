/*
 * Animator state behaviour whose only content is a Probability value.
 */
using UnityEngine;

namespace game
{
    public class TransitionProbability : StateMachineBehaviour
    {
        public float Probability = 0.5f;
    }
}
