/*
 * Fire spirit enemy that claims InteractableObjects carrying a configured tag. Claims are kept in
 * a dictionary shared by all fire spirits, so each object goes to at most one of them. SetTarget
 * claims an object, ReleaseTarget frees a claim only for its owner, and OnDestroy drops a claim
 * still held. Its main state is FireSpiritBehaviorState.
 */
using System.Collections.Generic;
using System.Linq;
using Interactable;
using UnityEngine;

namespace game
{
    public class FireSpirit : CEnemy
    {
        private static readonly Dictionary<InteractableObject, CEnemy> BuildingTargetToEnemyDict =
            new Dictionary<InteractableObject, CEnemy>();
        [SerializeField]
        private string _targetTag;

        public override void GoToMainState()
        {
            StateMachine.SetState(new FireSpiritBehaviorState(this));
        }

        private void OnDestroy()
        {
            if (BuildingTargetToEnemyDict.ContainsValue(this))
            {
                var targetToRemove =
                   BuildingTargetToEnemyDict.FirstOrDefault(pair => pair.Value == this).Key;
               BuildingTargetToEnemyDict.Remove(targetToRemove);
            }
        }

        public InteractableObject SetTarget()
        {
            var waypoints = CWaypoints.Instance;
            // Candidates are sorted by road path length from the current point, nearest first.
            List<InteractableObject> interactableObjects = CLevelController.Instance
                .QueryInteractableObjectsByTag(_targetTag).OrderBy(
                    t => waypoints.GetPath(CharacterController.CurrentRoadPoint, t.RoadPoint).Count).ToList();
            InteractableObject interactableObject = null;

            foreach (InteractableObject target in interactableObjects)
            {
                // Only inactive objects that nobody has claimed qualify, and the first such one in
                // distance order is taken.
                if (!target.gameObject.activeSelf && !BuildingTargetToEnemyDict.ContainsKey(target))
                {
                    interactableObject = target;
                    break;
                }
            }

            if (interactableObject != null)
            {
                BuildingTargetToEnemyDict[interactableObject] = this;
            }

            return interactableObject;
        }

        public void ReleaseTarget(InteractableObject target)
        {
            if (target == null)
            {
                return;
            }

            if (BuildingTargetToEnemyDict.ContainsKey(target) && BuildingTargetToEnemyDict[target] == this)
            {
                BuildingTargetToEnemyDict.Remove(target);
            }
        }
    }
}
