/*
 * The worker as states and targets use it: FlyingToWork and FightingState drive it through
 * CharacterController, SetSpeedMode and ToDefaultState.
 */
using UnityEngine;

namespace game
{
    public interface IWorker
    {
        Transform transform { get; }
        GameObject GetGameObject();
        CharacterController CharacterController { get; }
        CharacterStateMachine StateMachine { get; }
        E_PEOPLE_TYPE WorkerType { get; }
        WorkerConfig Config { get; }
        /// <summary>
        /// InteractableObject puts a copy of a bag reward here.
        /// </summary>
        ResourceList Bag { get; set; }
        Point HomePoint { get; }
        Point StayIdlePoint { get; }
        IWorkerTarget CurrentTarget { get; }
        void ToDefaultState();
        void SetSpeedMode(WorkerSpeedMode mode);
    }
}
