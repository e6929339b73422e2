/*
 * Has a succubus charm a worker over a fixed cast time. On entry the worker turns toward the
 * succubus, drops its current target, is held in WorkerAnimationWaitState and shows the in-love
 * effect. Tick faces and animates the succubus, counts frame time up to the cast time, then charms
 * the worker, records it in CharmedWorkers and returns the succubus to its main state.
 */
using JetBrains.Annotations;
using System.Collections;
using UnityEngine;

namespace game
{
    public class SuccubusCastCharm : BaseState
    {
        private readonly Succubus _succubus;
        private readonly IWorker _worker;
        private float _castTimePassed;
        private readonly float _castTime;

        public SuccubusCastCharm([NotNull] Succubus succubus, IWorker worker)
        {
            _succubus = succubus;
            _worker = worker;
            // The cast time is CharmCastingTime plus the bonus pause from the level's bonuses
            // controller, for example 2 + 0.5 = 2.5 seconds.
            _castTime = _succubus.CharmCastingTime + CLevelController.Instance.BonusesController.GetSuccubusAnimationPause();
        }

        public override IEnumerator Tick()
        {
            this._succubus.CharacterController.SetDirection(_worker.transform.position, false);
            this._succubus.CharacterController.Animator.Play("attack");

            this._castTimePassed = 0;
            // Frame time is summed rather than using WaitForSeconds, and the counter is reset
            // first, so each cast starts from zero.
            while (this._castTimePassed < this._castTime)
            {
                this._castTimePassed += Time.deltaTime;
                yield return null;
            }

            this._worker.StateMachine.SetState(new WorkerCharmedState(this._worker, this._succubus));
            this._succubus.CharmedWorkers.Add(this._worker);
            this._succubus.GoToMainState();
        }

        public override void OnStateExit()
        {
            this._worker.CharacterController.SetEffectByName(CharacterController.ParticleEffects.IN_LOVE, false);
            // Only a worker still waiting is woken. After a completed cast the worker is already
            // in WorkerCharmedState and is left as it is.
            if (this._worker.StateMachine.CurrentState.GetType() == typeof(WorkerAnimationWaitState))
            {
                this._worker.StateMachine.SetState(new AwakeAnimationState(this._worker));
            }
        }

        public override void OnStateEnter()
        {
            this._worker.CharacterController.SetDirection(this._succubus.transform.position, false);
            this._worker.CurrentTarget?.CancelInteraction();
            this._worker.StateMachine.SetState(new WorkerAnimationWaitState(this._worker));
            this._worker.CharacterController.SetEffectByName(CharacterController.ParticleEffects.IN_LOVE, true);
        }
    }
}
