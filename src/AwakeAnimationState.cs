using System.Collections;
using UnityEngine;

namespace game
{
    /// <summary>
    /// Plays the worker's "awake" clip once, then sends the worker to its default state.
    /// </summary>
    public class AwakeAnimationState : BaseState
    {
        private static readonly int AwakeAction = Animator.StringToHash("awake");
        private readonly IWorker _worker;

        public AwakeAnimationState(IWorker worker)
        {
            _worker = worker;
        }

        public override IEnumerator Tick()
        {
            // Animators without an "awake" state go straight to the default state.
            if (_worker.CharacterController.Animator.HasState(0, AwakeAction))
            {
                _worker.CharacterController.Animator.Play(AwakeAction);
                yield return null;
                while (_worker.CharacterController.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    yield return null;
                }
            }

            _worker.ToDefaultState();
        }

        public override void OnStateEnter()
        {
            _worker.CharacterController.StopMoving();
        }
    }
}
