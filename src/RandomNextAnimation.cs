/*
 * Animator state behaviour that picks the next transition at random with weighted odds. Awake
 * turns TransitionProbabilities into running totals. On each state entry, a random value below the
 * total selects the first bucket it falls into, and that bucket is written to transitionIndex as a
 * 1-based number.
 */
using System.Collections.Generic;
using UnityEngine;

namespace game
{
    public class RandomNextAnimation : StateMachineBehaviour
    {
        public List<float> TransitionProbabilities = new List<float>();

        float[] _probabilitiesSum;

        int _count;

        void Awake()
        {
            _count = TransitionProbabilities.Count;
            // With no weights the sums are never built, and OnState returns before reading them.
            if (_count <= 0) return;
            _probabilitiesSum = new float[_count];
            _probabilitiesSum[0] = TransitionProbabilities[0];
            for (var i = 1; i < _count; i++)
            {
                // Example: weights 0.2, 0.5 and 0.3 give totals 0.2, 0.7 and 1.0.
                _probabilitiesSum[i] = _probabilitiesSum[i - 1] + TransitionProbabilities[i];
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OnState(animator);
        }

        void OnState(Animator animator)
        {
            if (_count <= 0) return;
            float rnd = Random.Range(0.0f, _probabilitiesSum[_count - 1]);

            // Continuing the example, rnd 0.45 stops at index 1 and sets transitionIndex to 2. A
            // draw equal to the full total matches no bucket and stays at 0.
            int nextState = 0;
            for (var i = 0; i < _count; i++)
            {
                if (rnd < _probabilitiesSum[i])
                {
                    nextState = i;
                    break;
                }
            }

            animator.SetInteger("transitionIndex", nextState + 1);
        }
    }
}
