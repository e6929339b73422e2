/*
 * This is what heroes and states need from an enemy. FightingState subscribes to OnDefeated, turns
 * the hero toward CharacterController, calls FightWith, then calls DealDamage on each weapon
 * cooldown.
 */
using System.Collections.Generic;
using Interactable;

namespace game
{
    public interface IEnemy
    {
        EnemyConfig Config { get; }
        CharacterController CharacterController { get; }
        CharacterStateMachine StateMachine { get; }
        EnemySpawnPoint SpawnPoint { get; }
        EnemyEvent OnDefeated { get; }
        List<Point> PatrolWaypoints { get; }
        int PatrolIndex { get; set; }
        bool IsSummoned { get; set; }
        IMouseEvents MouseEvents { get; }
        void GoToMainState();
        void Reset();
        void Spawn(EnemySpawnPoint spawn);
        void MoveBackToSpawnPoint();
        bool CanBeTarget();
        void OnWorkerArrived(IWorker hero);
        /// <summary>
        /// FightingState passes the hero's controller here as the fight starts.
        /// </summary>
        void FightWith(CharacterController characterController);
        void DealDamage(float damage);
    }
}
