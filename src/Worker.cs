/*
 * Worker character that can be scared or stunned, each allowed only from certain states. Each
 * reaction checks its Can method, cancels the current interaction, then switches the state machine
 * to a new state. Stopping work on a Pig that is not an enchanted worker makes the worker carry
 * the pig instead of stopping normally. When the level finishes, visible workers play a happy
 * animation.
 */
using System;
using Interactable;
using UnityEngine;
using Random = UnityEngine.Random;

namespace game
{
    public class Worker : AbstractWorker, IScare, IStun
    {
        public bool WasScaredRecently { get; set; }

        public override void ToDefaultState()
        {
            CharacterController.StateMachine.SetState(new IdleState(this));
        }

        public override void StopWorking()
        {
            // The pig is carried first and the target removed afterwards. Any other target goes
            // through the base StopWorking.
            if (CurrentTarget?.gameObject.GetComponent<Pig>() != null &&
                !CurrentTarget.gameObject.GetComponent<Pig>().IsEnchantedWorker)
            {
                CharacterController.StateMachine.SetState(
                    new WorkerCarryPigState(this, CurrentTarget.gameObject.GetComponent<Pig>()));
                RemoveTarget(CurrentTarget);
                return;
            }

            base.StopWorking();
        }


        public void StunMe(InteractableObject stunPrefab = null)
        {
            // A worker that can't be stunned is left untouched, including its current interaction.
            if (!CanBeStunned()) return;

            CurrentTarget?.CancelInteraction();
            if (stunPrefab == null)
            {
                // Without a prefab, the level's default stun object is used.
                stunPrefab = CLevelController.Instance.StunInteractablePrefab;
            }

            CharacterController.StateMachine.SetState(new StunnedState(this, stunPrefab));
        }

        public bool CanBeStunned()
        {
            // Only plain workers can be stunned, and not while at home, already stunned, or
            // working in a building.
            return WorkerType == E_PEOPLE_TYPE.E_WORKER &&
                   CharacterController.StateMachine.CurrentState.GetType() != typeof(HomeIdleState) &&
                   CharacterController.StateMachine.CurrentState.GetType() != typeof(StunnedState) &&
                   CharacterController.StateMachine.CurrentState.GetType() != typeof(BuildingWorkingState);
        }

        public bool ScareMe()
        {
            if (!CanBeScared()) return false;

            CurrentTarget?.CancelInteraction();
            CharacterController.StateMachine.SetState(new ScaredState(this));

            return true;
        }

        public bool CanBeScared()
        {
            // Invisibility and shield effects block scaring, as do the listed states. Already
            // being scared is one of them, so a second scare returns false.
            Type currentState = CharacterController.StateMachine.CurrentState.GetType();
            return WorkerType == E_PEOPLE_TYPE.E_WORKER &&
                   !CharacterController.HasActiveEffect(typeof(InvisibilityEffect)) &&
                   !CharacterController.HasActiveEffect(typeof(ShieldEffect)) &&
                   currentState != typeof(HomeIdleState) &&
                   currentState != typeof(BlockedState) &&
                   currentState != typeof(ScaredState) &&
                   currentState != typeof(StunnedState) &&
                   currentState != typeof(WorkerStonedState) &&
                   currentState != typeof(WorkerTrappedState) &&
                   currentState != typeof(WorkerCharmedState) &&
                   currentState != typeof(WorkerAnimationWaitState) &&
                   currentState != typeof(CapturedByGoblinState) &&
                   currentState != typeof(WorkerFreedFromCaveState) &&
                   currentState != typeof(WorkerCarryPigState) &&
                   currentState != typeof(BuildingWorkingState);
        }

        protected override void Init()
        {
            base.Init();
            // The happy state is set only for workers whose character controller reports being
            // visible when the level finishes.
            CLevelController.Instance.OnLevelFinished.AddListener(() =>
            {
                if (CharacterController.IsVisible)
                {
                    CharacterController.StateMachine.SetState(new HappyAnimationState(this));
                }
            });
        }
    }
}
