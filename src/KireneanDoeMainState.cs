/*
 * Runs one visit of the doe. It appears at the current config's spawn position and walks to the
 * road point nearest the wait position. It waits there, rechecking every second, while the road to
 * the target field counts as dangerous. It then walks to the field, faces it, cancels and locks
 * the field's interaction, and plays the eat animation.
 */
using System.Collections;
using Interactable;
using UnityEngine;

namespace game
{
    public class KireneanDoeMainState : BaseState
    {
        private readonly KireneanDoe _doe;
        private readonly KireneanDoePointConfig _config;
        private CWaypoints _waypoints;

        public KireneanDoeMainState(KireneanDoe doe)
        {
            _doe = doe;
            // The config is captured here, so CurrentPointIndex must be less than
            // PointsConfig.Count whenever this state is constructed.
            _config = _doe.PointsConfig[_doe.CurrentPointIndex];
            _waypoints = CWaypoints.Instance;
        }

        public override IEnumerator Tick()
        {
            _doe.SetCurrentPosition(_config.TargetSpawnPosition.position);
            yield return null;
            Point targetWaitPoint = _waypoints.GetNearPoint(_config.TargetWaitPosition.position);
           
            yield return _doe.MoveToPoint(targetWaitPoint, true);
            // The doe stops and turns only if it has to wait; a clear road lets it continue
            // without halting.
            if (_waypoints.GetRoadDangerousPoint(_doe.CurrentRoadPoint, _config.TargetField.RoadPoint, false) != null)
            {
                _doe.StopMoving();
                _doe.RotateFace();
            }
            while (_waypoints.GetRoadDangerousPoint(_doe.CurrentRoadPoint, _config.TargetField.RoadPoint, false) != null)
            {
                yield return new WaitForSeconds(1);
            }
            yield return null;
            yield return _doe.MoveToPoint(_config.TargetField.RoadPoint, true);
            _doe.SetDirection(_config.TargetField.transform.position, false);
            _config.TargetField.CancelInteraction();
            _config.TargetField.MouseEvents.IsInteractionDisabled = true;
            _config.TargetField.MouseEvents.InteractionLock = true;
            _doe.Animator.Play("eat");
        }

        /// <summary>
        /// InteractionLock is set only after the doe has reached and locked the field. Only in that
        /// case is the field unlocked, re-enabled and forced into its "blocked" state.
        /// </summary>
        public override void OnStateExit()
        {
            if (_config.TargetField.MouseEvents.InteractionLock)
            {
                _config.TargetField.MouseEvents.InteractionLock = false;
                _config.TargetField.MouseEvents.IsInteractionDisabled = false;
                _config.TargetField.StatesApi.SetStateByName("blocked");
            }
        }
    }
}
