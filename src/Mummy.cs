/*
 * Mummy enemy that picks a working YankeeBuilding to go after. Claims are tracked in a dictionary
 * shared by all mummies, so no two claim the same building. SetBuildingTarget claims one,
 * ReleaseBuildingTarget frees it only for its owner, and OnDestroy drops a claim still held. Its
 * main state is MummyBehaviorState.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace game
{
    public class Mummy : CEnemy
    {
        public string IntercatableObjectName = "mummy_interface";

        private static readonly Dictionary<YankeeBuilding, CEnemy> BuildingTargetToEnemyDict =
            new();

        public override void GoToMainState()
        {
            StateMachine.SetState(new MummyBehaviorState(this));
        }

        public YankeeBuilding SetBuildingTarget()
        {
            var waypoints = CWaypoints.Instance;

            var allBuildings = FindObjectsOfType<YankeeBuilding>().ToList();
            // Buildings are ranked by road path length to their resource drop point, nearest
            // first.
            var sortedByDistance = allBuildings.OrderBy(building =>
                waypoints.GetPath(CharacterController.CurrentRoadPoint, building.ResourcesDropPoint.Point).Count).ToList();

            YankeeBuilding bestTarget = null;

            foreach (YankeeBuilding building in sortedByDistance)
            {
                bool isWorking = building.enabled;
                bool isUnblocked = !building.IsBlocked;
                bool isNotClaimed = !BuildingTargetToEnemyDict.ContainsKey(building);
                bool hasDangerOnPath = CWaypoints.Instance.GetRoadDangerousPoint(CharacterController.CurrentRoadPoint,
                    building.ResourcesDropPoint.Point) != null;
                // A building qualifies when it is enabled, not blocked, unclaimed and has no
                // dangerous point on the path. Example: the nearest building is blocked and the
                // next is enabled and free, so the second one is claimed.
                if (isWorking && isUnblocked && isNotClaimed && !hasDangerOnPath)
                {
                    bestTarget = building;
                    break;
                }
            }

            if (bestTarget != null) BuildingTargetToEnemyDict[bestTarget] = this;

            return bestTarget;
        }

        public void ReleaseBuildingTarget(YankeeBuilding target)
        {
            if (target == null)
            {
                return;
            }

            // Only the owner can release a claim, so a release from another mummy leaves the claim
            // intact.
            if (BuildingTargetToEnemyDict.ContainsKey(target) && BuildingTargetToEnemyDict[target] == this)
            {
                BuildingTargetToEnemyDict.Remove(target);
            }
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
    }
}
