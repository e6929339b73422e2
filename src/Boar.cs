/*
 * Boar enemies choose field objects to go after, recording each claim in a dictionary shared by
 * all boars so that no two take the same field. SetFieldTarget claims one, ReleaseFieldTarget
 * frees it only for its owner, and OnDestroy drops a claim still held. The empty Update turns off
 * the base class's per-frame worker scaring.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    public class Boar : CEnemy
    {
        /// <summary>
        /// Static map from each claimed field to the boar that owns it, shared by every Boar
        /// instance.
        /// </summary>
        private static readonly Dictionary<Interactable.InteractableObject, Boar> FieldTargetToEnemyDict = new();

        public override void GoToMainState()
        {
            CharacterController.StateMachine.SetState(new BoarBehaviorState(this));
        }

        public Interactable.InteractableObject SetFieldTarget()
        {
            var fieldObjects = GameObject.FindGameObjectsWithTag("Field")
                .Select(f => f.GetComponent<Interactable.InteractableObject>());

            var waypoints = CWaypoints.Instance;
            var sortedByDistance = fieldObjects.OrderBy(field =>
                waypoints.GetPath(CharacterController.CurrentRoadPoint, field.RoadPoint).Count);

            Interactable.InteractableObject bestTarget = null;

            // Fields are checked nearest first by road path length. The first one that is
            // unclaimed, has no dangerous point on the way and is in the "collect" state wins.
            // Example: A at 3 points is already claimed and B at 5 is in "collect", so B is
            // chosen.
            foreach (var field in sortedByDistance)
            {
                var isAlreadyClaimed = FieldTargetToEnemyDict.ContainsKey(field);
                bool hasDangerOnPath =
                    CWaypoints.Instance.GetRoadDangerousPoint(CharacterController.CurrentRoadPoint,
                        field.RoadPoint) != null;
                var isNotYankeeField = field.CurrentStateData.StateName != "collect";
                if (isAlreadyClaimed || hasDangerOnPath || isNotYankeeField)
                    continue;

                bestTarget = field;
                break;
            }

            if (bestTarget != null) FieldTargetToEnemyDict[bestTarget] = this;

            return bestTarget;
        }

        public void ReleaseFieldTarget(Interactable.InteractableObject target)
        {
            if (target == null) return;

            if (!FieldTargetToEnemyDict.ContainsKey(target) ||
                FieldTargetToEnemyDict[target] != this) return;

            FieldTargetToEnemyDict.Remove(target);
        }
        protected override void Update()
        {
        }

        private void OnDestroy()
        {
            if (FieldTargetToEnemyDict.ContainsValue(this))
            {
                var targetToRemove =
                    FieldTargetToEnemyDict.FirstOrDefault(pair => pair.Value == this).Key;
                FieldTargetToEnemyDict.Remove(targetToRemove);
            }
        }
    }
}
